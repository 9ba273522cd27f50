/*
 * Prefixes a character's hover name with its RAComponent's EvolutionsString, and runs last so the
 * prefix goes in front of whatever earlier postfixes produced.
 */
using HarmonyLib;

namespace RampantEvolution;

[HarmonyPatch(typeof(Character))]
public static class CharacterPatches
{
    [HarmonyPostfix]
    [HarmonyPatch(nameof(Character.GetHoverName))]
    [HarmonyPriority(Priority.Last)]
    public static void GetHoverNamePostfix(Character __instance, ref string __result)
    {
        // Objects with a Tameable component are left to TameablePatches, which adds the same
        // prefix.
        if (!__instance.GetComponent<Tameable>())
        {
            RAComponent rac = __instance.GetComponent<RAComponent>();
            // Characters without the component keep their name unchanged.
            if (rac != null)
            {
                __result = rac.EvolutionsString + __result;
            }
        }
    }
}

/*
 * Prefixes a tameable's hover name with its RAComponent's EvolutionsString, running last so
 * earlier postfixes' changes are kept after the prefix.
 */
using HarmonyLib;

namespace RampantEvolution;

[HarmonyPatch(typeof(Tameable))]
public static class TameablePatches
{
    [HarmonyPostfix]
    [HarmonyPatch(nameof(Tameable.GetHoverName))]
    [HarmonyPriority(Priority.Last)]
    public static void GetHoverNamePostfix(Tameable __instance, ref string __result)
    {
        RAComponent rac = __instance.GetComponent<RAComponent>();
        // Without the component the name is left as is.
        if (rac != null)
        {
            __result = rac.EvolutionsString + __result;
        }
    }
}

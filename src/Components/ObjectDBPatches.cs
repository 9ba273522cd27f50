/*
 * Replaces ObjectDB's status effect lookup with a case-insensitive search by name, and adds
 * AssetHelper's status effects to the list during Awake so that search can find them.
 */
using HarmonyLib;

namespace RampantEvolution;

[HarmonyPatch(typeof(ObjectDB))]
public static class ObjectDBPatches  
{
    [HarmonyPrefix]
    [HarmonyPatch(nameof(ObjectDB.GetStatusEffect))]
    public static bool GetStatusEffectPrefix(ObjectDB __instance, string name, ref StatusEffect __result)
    {
        // The scan is linear and the first match wins, so a later entry with the same name is
        // never returned; "burning" matches "Burning".
        foreach (StatusEffect se in __instance.m_StatusEffects)
        {
            if (string.Compare(se.name, name, true) == 0)
            {
                __result = se;
                // Returning false skips the original GetStatusEffect, on a hit and on a miss
                // alike.
                return false;
            }
        }
        // With no match the result is null.
        __result = null;
        return false;
    }

    [HarmonyPostfix]
    [HarmonyPatch(nameof(ObjectDB.Awake))]
    public static void AwakePostfix(ObjectDB __instance)
    {
        __instance.m_StatusEffects.AddRange(AssetHelper.StatusEffects);
    }
}

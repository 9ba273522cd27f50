/*
 * After every BaseAI.Awake, attaches an RAComponent and reports the new AI to
 * SpawnSystemPatches.AISpawned, but only on the client that owns the network view and never for
 * objects carrying a Fish component.
 */
using HarmonyLib;

namespace RampantEvolution;

[HarmonyPatch(typeof(BaseAI))]
public static class BaseAIPatches
{
    [HarmonyPostfix]
    [HarmonyPatch(nameof(BaseAI.Awake))]
    public static void AwakePostfix(BaseAI __instance)
    {
        // Non-owners and fish exit before anything is added, so they get neither the component nor
        // the spawn notification.
        if (!__instance.m_nview.IsOwner() || __instance.gameObject.GetComponent<Fish>())
        {
            return;
        }
        __instance.gameObject.AddComponent<RAComponent>();
        SpawnSystemPatches.AISpawned(__instance);
    }
}

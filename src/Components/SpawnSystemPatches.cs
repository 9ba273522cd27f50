/*
 * Hooks the spawn system's spawn-list update so that creatures created during the update are
 * queued and evolved afterwards. Raid spawns are marked by the update's eventSpawners argument.
 * The prefix clears the shared queue and sets Spawning. AISpawned then queues eligible untamed
 * creatures, and the postfix clears the flag and sends each queued creature to
 * RandomlyEvolveCreature. Creatures reported outside an update are evolved at once as normal
 * spawns, unless SpawnPlainObject has set IgnoreSpawned. Evolution chances and points scale with
 * star level and with a cached count of the listed global keys that are present.
 */
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using System.Linq;
using System;

namespace RampantEvolution;

[HarmonyPatch(typeof(SpawnSystem))]
public static class SpawnSystemPatches
{
    /// <summary>
    /// Global keys counted by BossesKilled. Each one present in the world adds one to the count
    /// that raises the raid chance and the evolution points.
    /// </summary>
    private static List<string> BossKeys = new List<string>() {
            "defeated_eikthyr",
            "defeated_gdking",
            "defeated_bonemass",
            "defeated_dragon",
            "defeated_goblinking",
            "defeated_queen",
            "defeated_hive"
    };

    /// <summary>
    /// Snapshot of the world's global keys taken at the last recount. BossesKilled compares against
    /// it so it only recounts when the key set has changed.
    /// </summary>
    private static HashSet<string> LastGlobalKeys = new HashSet<string>();
    private static int _BossesKilled = 0;
    public static int BossesKilled
    {
        get
        {
            if (!ZoneSystem.instance) { return 0; }
            // An unchanged key set means the cached count is still valid, so it is returned
            // without scanning BossKeys.
            if (ZoneSystem.instance.m_globalKeys.SetEquals(LastGlobalKeys)) { return _BossesKilled; }
            _BossesKilled = 0;
            foreach (string s in BossKeys)
            {
                if (ZoneSystem.instance.m_globalKeys.Contains(s))
                {
                    ++_BossesKilled;
                }
            }
            // Copies the set rather than keeping a reference, so later additions to the live set
            // make SetEquals fail and force a recount.
            LastGlobalKeys = new HashSet<string>(ZoneSystem.instance.m_globalKeys);
            return _BossesKilled;
        }
    }

    /// <summary>
    /// Runs before the update spawns anything. It empties the queue left by the previous call and
    /// turns queuing on. Every branch sets Spawning, so AISpawned defers each eligible creature
    /// from this update to the postfix.
    /// </summary>
    [HarmonyPrefix]
    [HarmonyPatch(nameof(SpawnSystem.UpdateSpawnList))]
    public static void UpdateSpawnListPrefix(SpawnSystem __instance, List<SpawnSystem.SpawnData> spawners, DateTime currentTime, bool eventSpawners)
    {
        Spawned.Clear();
        if (eventSpawners && Plugin.EvolveRaids.Value)
        {
            Spawning = true;
        } else if (!eventSpawners && Plugin.EvolveNonRaids.Value)
        {
            Spawning = true;
        } else
        {
            Spawning = true; // collected all the same, so they don't roll as other creatures
        }
    }

    /// <summary>
    /// Creatures collected between the prefix and postfix of UpdateSpawnList. It is cleared at the
    /// start of each prefix.
    /// </summary>
    private static List<BaseAI> Spawned = new List<BaseAI>();
    /// <summary>
    /// True only between the prefix and postfix of UpdateSpawnList.
    /// </summary>
    private static bool Spawning = false;
    /// <summary>
    /// Set by SpawnPlainObject only for the duration of its Instantiate call.
    /// </summary>
    private static bool IgnoreSpawned = false;

    /// <summary>
    /// Immune prefabs and tamed characters are dropped whether or not an update is running. During
    /// an update the creature is only queued. Otherwise, unless IgnoreSpawned is set, it is evolved
    /// immediately as a normal spawn when it has no stored evolution data.
    /// </summary>
    public static void AISpawned(BaseAI ai)
    {
        string prefabName = Utils.GetPrefabName(ai.gameObject);
        if (!Plugin.CanPrefabEvolve(prefabName))
        {
            return;
        }
        Character c = ai.GetComponent<Character>();
        if (c && c.m_tamed) { return; }
        if (Spawning) {
            Spawned.Add(ai);
            return;
        }
        if (!IgnoreSpawned)
        {
            RAComponent rac = ai.GetComponent<RAComponent>();
            if (!rac.HasZDOEvoData() && Plugin.EvolveNonRaids.Value)
            {
                RandomlyEvolveCreature(rac, false);
            }
        }
    }

    /// <summary>
    /// Turns queuing off before evolving, then evolves each queued creature. A creature counts as a
    /// raid spawn when eventSpawners is true.
    /// </summary>
    [HarmonyPostfix]
    [HarmonyPatch(nameof(SpawnSystem.UpdateSpawnList))]
    public static void UpdateSpawnListPostfix(SpawnSystem __instance, List<SpawnSystem.SpawnData> spawners, DateTime currentTime, bool eventSpawners)
    {
        Spawning = false;
        foreach (BaseAI ai in Spawned)
        {
            RAComponent rac = ai.GetComponent<RAComponent>();
            // Queued creatures without an RAComponent are skipped.
            if (rac == null) { continue; }
            RandomlyEvolveCreature(rac, eventSpawners);
        }
    }

    /// <summary>
    /// Picks a weighted random index by rolling 1..total weight and subtracting weights in list
    /// order until the roll reaches zero or below. Example with weights 3, 1, 2 (total 6): a roll
    /// of 4 leaves 1 after the first and 0 after the second, giving index 1. Rolls 1–3 give index 0
    /// and rolls 5–6 give index 2.
    /// </summary>
    private static int PickEvolution(List<SE_RAEvolution> options)
    {
        int totalWeight = options.Sum(o => o.SelectionWeight.Value);
        int roll = UnityEngine.Random.Range(1, totalWeight + 1);
        for (int i = 0; i < options.Count; ++i)
        {
            roll -= options[i].SelectionWeight.Value;
            if (roll <= 0) { return i; }
        }
        return -1;
    }

    /// <summary>
    /// Removes in place every option that an evolution already on the creature supersedes. The i--
    /// after RemoveAt re-checks the element that shifted into the freed slot.
    /// </summary>
    private static void CullOverriddenOptions(RAComponent rac, List<SE_RAEvolution> options)
    {
        List<SE_RAEvolution> current = rac.Evolutions.ToList();
        for (int i = 0; i < options.Count; ++i)
        {
            if (current.Exists(e => e.SupercedesEvolution(options[i])))
            {
                options.RemoveAt(i--);
            }
        }
    }

    /// <summary>
    /// Spends evopoints in two phases. The major phase runs only when major is true: it picks a
    /// weighted option, adds it, deducts its cost and prunes options that are now too expensive or
    /// superseded. It stops when options run out or the major cap, total cap or star limit is
    /// reached. Leftover points then go through the same loop over minor options.
    /// </summary>
    public static void EvolveCreature(RAComponent rac, int evopoints, bool major, bool raidevent)
    {
        List<SE_RAEvolution> evolutions = new List<SE_RAEvolution>();

        Character c = rac.GetComponent<Character>();

        if (major)
        {
            List<SE_RAEvolution> options = RAComponent.GetEvolutionOptions(c, true, evopoints);
            CullOverriddenOptions(rac, options);
            // With LimitMajorEvolveByStars on, the number of majors cannot reach past m_level. A
            // level-2 creature stops after two majors even if points and caps allow more.
            while (options.Count > 0 && Plugin.MaxMajorEvolvesPerCreature.Value > evolutions.Count && Plugin.MaxEvolvesPerCreature.Value > evolutions.Count && (!Plugin.LimitMajorEvolveByStars.Value || c.m_level > evolutions.Count))
            {
                int i = PickEvolution(options);
                SE_RAEvolution chosen = options[i];
                options.RemoveAt(i);
                rac.AddEvolution(chosen.name);
                evopoints -= chosen.EvolutionCost.Value;
                evolutions.Add(chosen);
                for (i = 0; i < options.Count; ++i)
                {
                    if (options[i].EvolutionCost.Value > evopoints)
                    {
                        options.RemoveAt(i--);
                        continue;
                    }
                    if (evolutions.Exists(eo => eo.SupercedesEvolution(options[i])))
                    {
                        options.RemoveAt(i--);
                        continue;
                    }
                }
            }
        }

        // The minor phase needs points left and room under the total cap, which already counts
        // chosen majors. With a total cap of 4 and 3 majors chosen, only one minor fits.
        if (evopoints > 0 && Plugin.MaxEvolvesPerCreature.Value > evolutions.Count)
        {
            // Counts only minors picked in this phase, because evolutions also holds the majors.
            int minorsConstraint = 0;
            List<SE_RAEvolution> options = RAComponent.GetEvolutionOptions(c, false, evopoints);
            CullOverriddenOptions(rac, options);
            while (options.Count > 0 && Plugin.MaxMinorEvolvesPerCreature.Value > minorsConstraint && Plugin.MaxEvolvesPerCreature.Value > evolutions.Count)
            {
                int i = PickEvolution(options);
                SE_RAEvolution chosen = options[i];
                options.RemoveAt(i);
                rac.AddEvolution(chosen.name);
                evopoints -= chosen.EvolutionCost.Value;
                evolutions.Add(chosen);
                ++minorsConstraint;
                for (i = 0; i < options.Count; ++i)
                {
                    if (options[i].EvolutionCost.Value > evopoints)
                    {
                        options.RemoveAt(i--);
                        continue;
                    }
                    if (evolutions.Exists(eo => eo.SupercedesEvolution(options[i])))
                    {
                        options.RemoveAt(i--);
                        continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skips creatures that already carry stored evolution data and spawn kinds disabled in config.
    /// Raid spawns must first pass a raid roll. A major roll then picks the tier; failing that, a
    /// minor roll decides whether to evolve at all. Points are summed from the raid bonus and tier
    /// settings, and a total of zero or less aborts. FinalizeEvolutions runs after EvolveCreature
    /// has added evolutions.
    /// </summary>
    public static void RandomlyEvolveCreature(RAComponent rac, bool raidevent)
    {
        if (rac == null) { return; }
        if (rac.HasZDOEvoData()) { return; }
        if (raidevent && !Plugin.EvolveRaids.Value) { return; }
        if (!raidevent && !Plugin.EvolveNonRaids.Value) { return; }
        Character c = rac.GetComponent<Character>();
        bool major = false;
        // Example with defaults and two counted keys: chance is 0.25 + 0.1×2 = 0.45, so a roll
        // above 0.45 leaves the raid creature unevolved.
        if (raidevent && UnityEngine.Random.value > Plugin.RaidEvolutionChance.Value + Plugin.RaidEvolveChancePerBossKilled.Value * BossesKilled)
        {
            return;
        }
        // Major chance grows per star above one: with defaults, a level-2 creature has 0.05 +
        // 0.5×(2−1) = 0.55. On a miss, a separate roll against MinorEvolutionChance decides
        // whether to continue with a minor evolution.
        if (UnityEngine.Random.value > Plugin.MajorEvolutionChance.Value + Plugin.MajorEvolveChancePerStar.Value * (c.m_level - 1))
        {
            if (UnityEngine.Random.value > Plugin.MinorEvolutionChance.Value) { return; }
        }
        else
        {
            major = true;
        }

        // Example with defaults for a raid spawn, two counted keys and a level-2 major: raid bonus
        // 1 + 1×2 = 3, major 1 + 1×1 + 1×2 = 4, total 7. Non-raid spawns start from 0.
        int evopoints = raidevent ? Plugin.RaidBonusEvolvePoints.Value + Plugin.RaidBonusEvolvePointsPerBossKilled.Value * BossesKilled : 0;
        if (major)
        {
            evopoints += Plugin.MinMajorEvolvePoints.Value + Plugin.MajorEvolvePointsPerStar.Value * (c.m_level - 1) + Plugin.MajorEvolvePointsPerBossKilled.Value * BossesKilled;
        }
        else
        {
            evopoints += Plugin.MinMinorEvolvePoints.Value + Plugin.MinorEvolvePointsPerStar.Value * (c.m_level - 1) + Plugin.MinorEvolvePointsPerBossKilled.Value * BossesKilled;
        }
        if (evopoints <= 0) { return; }

        SpawnSystemPatches.EvolveCreature(rac, evopoints, major, raidevent);
        rac.FinalizeEvolutions();
    }

    /// <summary>
    /// Instantiates with IgnoreSpawned set, so AISpawned calls made while Instantiate runs skip
    /// immediate evolution and the caller can choose evolutions itself. The parent is passed only
    /// when non-null.
    /// </summary>
    public static GameObject SpawnPlainObject(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        IgnoreSpawned = true;
        GameObject go;
        if (parent)
        {
            go = UnityEngine.Object.Instantiate(prefab, position, rotation, parent);
        } else
        {
            go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        }
        IgnoreSpawned = false;
        return go;
    }
}

/*
 * Adds a "respawn" console command when the terminal wakes. It spawns a named prefab in front of
 * the local player and applies a level, named or randomly chosen evolutions, and taming from its
 * arguments. Spawning goes through SpawnSystemPatches.SpawnPlainObject so no automatic evolution
 * is applied. Requested evolutions then go through RAComponent and
 * SpawnSystemPatches.EvolveCreature. Completion options list prefabs that carry a BaseAI
 * component.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace RampantEvolution;

[HarmonyPatch(typeof(Terminal))]
public static class TerminalPatches  
{
    [HarmonyPatch(nameof(Terminal.Awake))]
    [HarmonyPostfix]
    public static void AwakePostfix(Terminal __instance)
    {
        new Terminal.ConsoleCommand(
            "respawn",
            "[name of creature/egg] [level l:#] [evolutions e:name:name:etc] [evolution points for random [+ for major, - for minor evolutions]:#] [tamed t]",
            args =>
            {
                // args[1] must name a prefab known to ZNetScene; the command fails without it or
                // without a scene.
                if (args.Length <= 1) { return false; }
                if (!ZNetScene.instance) { return false; }
                GameObject prefab = ZNetScene.instance.GetPrefab(args[1]);
                if (!prefab) { return false; }
                // Spawns 2 units ahead of the local player and 1 unit up.
                GameObject go = SpawnSystemPatches.SpawnPlainObject(prefab, Player.m_localPlayer.transform.position + Player.m_localPlayer.transform.forward * 2f + Vector3.up, Quaternion.identity);
                if (!go) { return false; }
                RAComponent rac = go.GetComponent<RAComponent>();
                int level = 1;
                bool tamed = false;
                // Each later argument is lowercased and dispatched on its first character; unknown
                // prefixes are ignored. Example "respawn Boar l:3 e:stout +:5 t" sets level 3,
                // adds "SERA_stout", spends 5 points on random major then minor evolutions, and
                // tames the creature.
                for (int i = 2; i < args.Length; ++i)
                {
                    string toLower = args[i].ToLower();
                    switch (toLower[0])
                    {
                        case 'l':
                            // The number is read from index 2 onward, so "l:3" gives 3. Unparsable
                            // values are ignored and values below 1 are raised to 1.
                            if (toLower.Length <= 2 || !int.TryParse(toLower.Substring(2), out int parsedLevel)) { break; }
                            level = Mathf.Max(parsedLevel, 1);
                            break;
                        case 'e':
                            // Every colon-separated name after the prefix gets "SERA_" prepended
                            // to its lowercased form. This is skipped when the object has no
                            // RAComponent.
                            string[] evos = toLower.Split(':');
                            if (evos.Length <= 1 || !rac) { break; }
                            for (int j = 1; j < evos.Length; ++j)
                            {
                                rac.AddEvolution("SERA_" + evos[j]);
                            }
                            break;
                        case '+':
                        case '-':
                            string[] strs = toLower.Split(':');
                            // Exactly one number must follow the colon. '+' runs the major phase
                            // before minors, while '-' spends the points on minors only. The spawn
                            // is always treated as non-raid.
                            if (strs.Length != 2 || !rac || !int.TryParse(strs[1], out int evopoints)) { break; }
                            SpawnSystemPatches.EvolveCreature(rac, evopoints, toLower[0] == '+', false);
                            rac.FinalizeEvolutions();
                            break;
                        case 't':
                            tamed = true;
                            break;
                    }
                }
                // Level is applied only after all arguments are read, so the last "l:" wins. The
                // same value sets item quality for item prefabs.
                go.GetComponent<Character>()?.SetLevel(level);
                EggGrow eg = go.GetComponent<EggGrow>();
                if (eg)
                {
                    // Eggs record the taming flag on their EggGrow component.
                    eg.m_tamed = tamed;
                }
                if (tamed) { go.GetComponent<Character>()?.SetTamed(true); }
                go.GetComponent<ItemDrop>()?.SetQuality(level);
                // Finalizes again after level and taming have been applied.
                if (rac) { rac.FinalizeEvolutions(); }
                return true;
            },
            true,
            false,
            true,
            false,
            false,
            optionsFetcher: () =>
            {
                // Collects names of registered prefabs that have a BaseAI component, for argument
                // completion.
                List<string> options = new List<string>();
                foreach (GameObject go in ZNetScene.instance.m_namedPrefabs.Values)
                {
                    if (go.GetComponent<BaseAI>())
                    {
                        options.Add(go.name);
                    }
                }
                return options;
            }
        );
    }
}

/*
 * Sets up the mod when BepInEx loads it. Awake creates an inactive holder object, loads an asset
 * bundle and applies every Harmony patch in the assembly. It also registers all settings with
 * ModConfigEnforcer's ConfigManager and registers each evolution status effect into shared lists.
 * The static config variables and lists are read by the spawn patches and the console command.
 * ProcessConfigChanges runs once at the end of Awake and is also given to RegisterMod as both
 * callbacks. It rebuilds the immune list that CanPrefabEvolve checks and pushes config values into
 * each evolution. OnDestroy removes the patches.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using ModConfigEnforcer;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using UnityEngine;

namespace RampantEvolution;

/// <summary>
/// The hard dependency means BepInEx will not load this plugin unless the ModConfigEnforcer plugin
/// is present.
/// </summary>
[BepInPlugin("prinotix.rampantevolution", ModName, Version)]
[BepInDependency("prinotix.modconfigenforcer", BepInDependency.DependencyFlags.HardDependency)]
public class Plugin : BaseUnityPlugin
{
    public const string Version = "0.5.4";
    public const string ModName = "Rampant Evolution";
    /// <summary>
    /// Kept so OnDestroy can unpatch by this instance's id.
    /// </summary>
    private Harmony _Harmony;
    public static ManualLogSource Log;
    public static AssetBundle AssetBundle;

    /// <summary>
    /// Holds every registered evolution after a leading null entry. Loops over it must skip null,
    /// as ProcessConfigChanges does.
    /// </summary>
    public static List<SE_RAEvolution> AllEvolutions = new List<SE_RAEvolution>()
    {
        null,
    };

    /// <summary>
    /// Filled by RegisterEvolution according to each evolution's IsMajor flag.
    /// </summary>
    public static List<SE_RAEvolution> MajorEvolutions = new List<SE_RAEvolution>();
    public static List<SE_RAEvolution> MinorEvolutions = new List<SE_RAEvolution>();

    /// <summary>
    /// Assigned in Awake and read statically by the patches, so they are null until Awake has run.
    /// </summary>
    public static ConfigVariable<bool> EvolveRaids;
    public static ConfigVariable<bool> EvolveNonRaids;
    public static ConfigVariable<string> ImmuneToEvolution;
    public static ConfigVariable<float> MinorEvolutionChance;
    public static ConfigVariable<float> MajorEvolutionChance;
    public static ConfigVariable<float> MajorEvolveChancePerStar;
    public static ConfigVariable<float> RaidEvolutionChance;
    public static ConfigVariable<float> RaidEvolveChancePerBossKilled;
    public static ConfigVariable<int> MinMinorEvolvePoints;
    public static ConfigVariable<int> MinorEvolvePointsPerStar;
    public static ConfigVariable<int> MinorEvolvePointsPerBossKilled;
    public static ConfigVariable<int> MinMajorEvolvePoints;
    public static ConfigVariable<int> MajorEvolvePointsPerStar;
    public static ConfigVariable<int> MajorEvolvePointsPerBossKilled;
    public static ConfigVariable<int> RaidBonusEvolvePoints;
    public static ConfigVariable<int> RaidBonusEvolvePointsPerBossKilled;
    public static ConfigVariable<int> MaxMinorEvolvesPerCreature;
    public static ConfigVariable<int> MaxMajorEvolvesPerCreature;
    public static ConfigVariable<int> MaxEvolvesPerCreature;
    /// <summary>
    /// When true, EvolveCreature stops adding majors once their count reaches the creature's level.
    /// </summary>
    public static ConfigVariable<bool> LimitMajorEvolveByStars;

    /// <summary>
    /// Shared holder created once per process, kept inactive and preserved across scene loads.
    /// </summary>
    public static GameObject PrefabOwner = null;

    private void Awake()
    {
        // Logger is stored first so every later step can log.
        Log = Logger;
        if (!PrefabOwner)
        {
            PrefabOwner = new GameObject("Rampant Evolution PrefabOwner");
            // Disable by default to prevent Awake, Enable, etc from being
            // called.
            // This is used to make instantiating SE prefabs a bit faster.
            PrefabOwner.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(PrefabOwner);
        }

        AssetBundle = AssetHelper.LoadAssetBundle("rampantevolution");

        _Harmony = new Harmony("prinotix.rampantevolution");
        // Applies all [HarmonyPatch] classes in this assembly, including SpawnSystemPatches and
        // TerminalPatches.
        _Harmony.PatchAll(Assembly.GetExecutingAssembly());

        // ProcessConfigChanges is passed as both callbacks, so either notification rebuilds the
        // immune list and refreshes evolution settings.
        ConfigManager.RegisterMod(
            ModName,
            Config,
            ProcessConfigChanges,
            ProcessConfigChanges
        );

        // EvolveRaids and EvolveNonRaids gate RandomlyEvolveCreature. AISpawned also checks
        // EvolveNonRaids before evolving a creature outside a spawn update.
        EvolveRaids = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Evolve Raid Spawns",
            defaultValue: true,
            "Activation",
            "Should raid spawns be evolved?"
        );
        EvolveNonRaids = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Evolve Normal Spawns",
            defaultValue: true,
            "Activation",
            "Should normal spawns be evolved?"
        );
        // Comma-separated prefab names; ProcessConfigChanges splits and trims them into
        // NonEvolvingPrefabs.
        ImmuneToEvolution = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Immune to Evolution",
            "",
            "Activation",
            "List of creature prefabs that will not evolve (comma separated)"
        );
        // Each probability is limited to 0..1. Once per-star or per-key bonuses push a sum to 1 or
        // more, the matching roll always passes, because Random.value never exceeds 1.
        MinorEvolutionChance = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Chance for Minor Evolution",
            0.2f,
            "Random Evolution Odds",
            new ConfigDescription(
                "Chance for any creature to gain a minor evolution",
                new AcceptableValueRange<float>(0, 1)
            )
        );
        MajorEvolutionChance = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Chance for Major Evolution",
            0.05f,
            "Random Evolution Odds",
            new ConfigDescription(
                "Chance for any creature to gain a major evolution",
                new AcceptableValueRange<float>(0, 1)
            )
        );
        MajorEvolveChancePerStar = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Increased Chance for Major Evolution Per Star",
            0.5f,
            "Random Evolution Odds",
            new ConfigDescription(
                "Increased chance per level of a creature to gain a major evolution",
                new AcceptableValueRange<float>(0, 1)
            )
        );
        RaidEvolutionChance = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Chance for Raid Evolution",
            0.25f,
            "Random Evolution Odds",
            new ConfigDescription(
                "Chance for all spawns in a raid to evolve together",
                new AcceptableValueRange<float>(0, 1)
            )
        );
        RaidEvolveChancePerBossKilled = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Increased Chance for Raid Evolution Per Boss Killed",
            0.1f,
            "Random Evolution Odds",
            new ConfigDescription(
                "Increased chance per world boss killed for all spawns in a raid to evolve together",
                new AcceptableValueRange<float>(0, 1)
            )
        );
        // Point settings are summed in RandomlyEvolveCreature. With defaults, a level-1 non-raid
        // minor spawn and no counted keys gets 1 + 1×0 + 1×0 = 1 point.
        MinMinorEvolvePoints = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Minimum Minor Evolution Points",
            1,
            "Evolution Points",
            "Minimum evolution points allocated for minor evolutions"
        );
        MinorEvolvePointsPerStar = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Bonus Minor Evolution Points Per Star",
            1,
            "Evolution Points",
            "Extra evolution points per star allocated for minor evolutions"
        );
        MinorEvolvePointsPerBossKilled = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Bonus Minor Evolution Points Per Boss Killed",
            1,
            "Evolution Points",
            "Extra evolution points per world boss killed allocated for minor evolutions"
        );
        MinMajorEvolvePoints = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Minimum Major Evolution Points",
            1,
            "Evolution Points",
            "Minimum evolution points allocated for major evolutions"
        );
        MajorEvolvePointsPerStar = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Bonus Major Evolution Points Per Star",
            1,
            "Evolution Points",
            "Extra evolution points per star allocated for major evolutions"
        );
        MajorEvolvePointsPerBossKilled = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Bonus Major Evolution Points Per Boss Killed",
            1,
            "Evolution Points",
            "Extra evolution points per world boss killed allocated for major evolutions"
        );
        RaidBonusEvolvePoints = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Bonus Evolution Points for Raids",
            1,
            "Evolution Points",
            "Extra evolution points for raid spawn during a raid event"
        );
        RaidBonusEvolvePointsPerBossKilled = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Bonus Evolution Points for Raids Per Boss Killed",
            1,
            "Evolution Points",
            "Extra evolution points per world boss killed for raid spawn during a raid event"
        );
        // Caps are read in EvolveCreature. The total cap also bounds majors and minors together,
        // so with defaults three majors leave room for one minor.
        MaxMinorEvolvesPerCreature = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Maximum Minor Evolutions per Creature",
            4,
            "Evolution Limits",
            "Maximum number of minor evolutions a single creature can have"
        );
        MaxMajorEvolvesPerCreature = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Maximum Major Evolutions per Creature",
            3,
            "Evolution Limits",
            "Maximum number of major evolutions a single creature can have"
        );
        MaxEvolvesPerCreature = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Maximum Evolutions per Creature",
            4,
            "Evolution Limits",
            "Maximum number of evolutions in total a single creature can have"
        );
        LimitMajorEvolveByStars = ConfigManager.RegisterModConfigVariable(
            ModName,
            "Limit Major Evolutions By Level",
            true,
            "Evolution Limits",
            "Limit the number of major evolutions a creature can have to its level"
        );

        // Must precede ProcessConfigChanges so that its UpdateFromConfig pass reaches every
        // evolution.
        RegisterEvolutions();

        // Initial pass that builds the immune list and applies current config to each registered
        // evolution.
        ProcessConfigChanges();
    }

    /// <summary>
    /// Creates the status effect through AssetHelper and appends it to AllEvolutions and to the
    /// major or minor list by IsMajor. The evolution then registers its own config variables.
    /// </summary>
    private void RegisterEvolution<T> () where T : SE_RAEvolution
    {
        T te = AssetHelper.RegisterStatusEffect<T>();
        AllEvolutions.Add(te);
        if (te.IsMajor)
        {
            MajorEvolutions.Add(te);
        } else
        {
            MinorEvolutions.Add(te);
        }
        te.RegisterVariables();
    }

    /// <summary>
    /// Registers 22 evolution types; the order of these calls is the order of the evolution lists.
    /// </summary>
    private void RegisterEvolutions()
    {
        RegisterEvolution<SERA_Stout>();
        RegisterEvolution<SERA_Bulky>();
        RegisterEvolution<SERA_Massive>();

        RegisterEvolution<SERA_Smoldering>();
        RegisterEvolution<SERA_Flaming>();
        RegisterEvolution<SERA_Blazing>();

        RegisterEvolution<SERA_Frosting>();
        RegisterEvolution<SERA_Chilling>();
        RegisterEvolution<SERA_Freezing>();

        RegisterEvolution<SERA_Sparking>();
        RegisterEvolution<SERA_Jolting>();
        RegisterEvolution<SERA_Arcing>();

        RegisterEvolution<SERA_Festering>();
        RegisterEvolution<SERA_Rotting>();
        RegisterEvolution<SERA_Decaying>();

        RegisterEvolution<SERA_Nimble>();
        RegisterEvolution<SERA_Agile>();
        RegisterEvolution<SERA_Swift>();

        RegisterEvolution<SERA_Stable>();
        RegisterEvolution<SERA_Hearty>();
        RegisterEvolution<SERA_Robust>();
        RegisterEvolution<SERA_Vigorous>();
    }

    /// <summary>
    /// Trimmed names from ImmuneToEvolution, rebuilt by every ProcessConfigChanges call.
    /// </summary>
    private static List<string> NonEvolvingPrefabs = new List<string>();

    private void ProcessConfigChanges()
    {
        // Cleared first so removed names do not linger. For example, " Boar , Wolf" yields "Boar"
        // and "Wolf".
        NonEvolvingPrefabs.Clear();
        foreach (string s in ImmuneToEvolution.Value.Split(','))
        {
            NonEvolvingPrefabs.Add(s.Trim());
        }
        foreach (SE_RAEvolution evolution in AllEvolutions)
        {
            // Skips the null entry that AllEvolutions starts with.
            if (!evolution) { continue; }
            evolution.UpdateFromConfig();
        }
    }

    /// <summary>
    /// Case-insensitive linear match against the immune list: with "Boar" listed, "boar" returns
    /// false.
    /// </summary>
    public static bool CanPrefabEvolve(string prefab)
    {
        foreach (string ne in NonEvolvingPrefabs)
        {
            if (string.Compare(ne, prefab, true) == 0) { return false; }
        }
        return true;
    }

    private void OnDestroy()
    {
        // The null-conditional guards against Awake never having created the Harmony instance.
        // UnpatchAll with this id removes only this plugin's patches.
        _Harmony?.UnpatchAll(_Harmony.Id);
    }
}

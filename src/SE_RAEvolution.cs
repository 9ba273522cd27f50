/*
 * Base class for every evolution status effect. Each construction takes the next byte ID,
 * DisplayName also sets the effect's object name, and RegisterVariables creates per-evolution
 * config entries in a section named after it. UpdateFromConfig turns the biome list into a flag
 * mask, and CanAdd uses that mask with creature type to decide eligibility.
 */
using System;
using UnityEngine;
using BepInEx.Configuration;
using ModConfigEnforcer;

namespace RampantEvolution
{
    public abstract class SE_RAEvolution : StatusEffect
    {
        /// <summary>
        /// Pre-incremented, so the first ID is 1 and 0 is never assigned; SetEvolutionData relies
        /// on 0 being empty. As a byte it wraps after 255 constructions.
        /// </summary>
        static byte _EID = 0;

        public readonly byte EvolutionID;
        public readonly byte NameOrderPriority;
        public bool IsMajor;

        private string _DisplayName;
        public string DisplayName
        {
            get {
                return _DisplayName; 
            }
            set {
                _DisplayName = value;
                // RegisterVariables uses name as the config section, so DisplayName must be set
                // before it runs.
                name = "SERA_" + value;
            }
        }

        public string Color;

        public bool RequiresHumanoid;

        public Heightmap.Biome BiomeRestrictions;
        /// <summary>
        /// Used only when the config entries are registered; subclass constructors set them first.
        /// </summary>
        protected int DefaultMinLevel = 1;
        protected int DefaultMaxLevel = 0;
        protected int DefaultEvolutionCost = 1;
        protected int DefaultSelectionWeight = 100;
        protected string DefaultBiomesAllowed = "All";

        public ConfigVariable<int> MinLevel;
        public ConfigVariable<int> MaxLevel;
        public ConfigVariable<int> EvolutionCost;
        public ConfigVariable<int> SelectionWeight;
        public ConfigVariable<string> BiomesAllowed;

        protected SE_RAEvolution(byte nop)
        {
            EvolutionID = ++_EID;
            NameOrderPriority = nop;
        }

        public virtual void RegisterVariables()
        {
            // A level bound of 0 means no bound, cost must be 1 to 10000, and a weight of 0 keeps
            // GetEvolutionOptions from offering this evolution.
            MinLevel = ConfigManager.RegisterModConfigVariable(Plugin.ModName, "Minimum Level", DefaultMinLevel, name,
                new ConfigDescription("Minimum level of the creature for this evolution to apply to (0 = any)",
                new AcceptableValueRange<int>(0, int.MaxValue)));
            MaxLevel = ConfigManager.RegisterModConfigVariable(Plugin.ModName, "Maximum Level", DefaultMaxLevel, name,
                new ConfigDescription("Maximum level of the creature for this evolution to apply to (0 = any)",
                new AcceptableValueRange<int>(0, int.MaxValue)));
            EvolutionCost = ConfigManager.RegisterModConfigVariable(Plugin.ModName, "Evolution Cost", DefaultEvolutionCost, name,
                new ConfigDescription("Evolution point cost for this evolution",
                new AcceptableValueRange<int>(1, 10000)));
            SelectionWeight= ConfigManager.RegisterModConfigVariable(Plugin.ModName, "Selection Weight", DefaultSelectionWeight, name,
                new ConfigDescription("Weighted value for random selection (100 is default)",
                new AcceptableValueRange<int>(0, int.MaxValue)));
            BiomesAllowed = ConfigManager.RegisterModConfigVariable(Plugin.ModName, "Biomes Allowed", DefaultBiomesAllowed, name,
                "List of biomes this evolution is allowed to happen in (either \"All\" or a list of biome names separated by commas)");
        }

        public virtual void UpdateFromConfig()
        {
            // Example: "Meadows,BlackForest" ORs both flags; names that do not parse are ignored,
            // and "All" anywhere means no restriction.
            var biomes = BiomesAllowed.Value.Split(',');
            BiomeRestrictions = Heightmap.Biome.None;

            if (biomes.Length == 0)
                BiomeRestrictions = Heightmap.Biome.None;

            foreach (var biome in biomes) {
                if (String.Compare(biome, "all", true) == 0)
                {
                    BiomeRestrictions = Heightmap.Biome.None;
                    return;
                }
                Heightmap.Biome b;
                if (Enum.TryParse(biome, true, out b))
                    BiomeRestrictions |= b;
            }
        }
        public override bool CanAdd(Character character)
        {
            // Players are never eligible, and evolutions needing a humanoid also require a
            // Humanoid. An empty mask allows any biome; otherwise the biome at the creature's
            // position must share a flag.
            if (!character.IsPlayer() && (!RequiresHumanoid || character is Humanoid))
                return (BiomeRestrictions == Heightmap.Biome.None || (BiomeRestrictions & Heightmap.FindBiome(character.transform.position)) > 0);
            return false;
        }
        public override bool IsDone()
        {
            // Returning false means the effect never expires on its own.
            return false;
        }

        public virtual bool SupercedesEvolution(SE_RAEvolution other)
        {
            return false;
        }
    }
}

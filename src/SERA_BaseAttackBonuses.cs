/*
 * Base for evolutions that add bonus damage to humanoid attacks and show a particle effect on the
 * creature. Setup asks the subclass for its cached effect prefab, builds it through SetupEffect on
 * first use, and attaches an active copy at each attach point found for the creature. Dedicated
 * servers skip the visuals. Any two of these evolutions supersede each other.
 */
using HarmonyLib;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution 
{
    public abstract class SERA_BaseAttackBonuses : SE_RAEvolution
    {
        protected float Multiplier;

        protected abstract GameObject GetEffectPrefab();
        protected abstract GameObject SetupEffect();

        /// <summary>
        /// 255 is the name-order priority, so these names sort ahead of lower priorities of the
        /// same major/minor kind.
        /// </summary>
        public SERA_BaseAttackBonuses() : base(255)
        {
            DisplayName = "Armed";
            RequiresHumanoid = true;
        }

        public override void Setup(Character character)
        {
            base.Setup(character);
            if (ZNet.instance.IsDedicated())
                return;
            GameObject prefab = GetEffectPrefab();
            if (!prefab)
                prefab = SetupEffect();
            if (prefab)
            {
                var points = AttachHelper.GetAttachPoints(character.m_name, AttachHelper.EAttachLocation.Head,
                    new[] { AttachHelper.EAttachLocation.Hands, AttachHelper.EAttachLocation.Face });
                // Each attach path is searched under the character's transform and gets its own
                // active copy of the inactive template.
                foreach (string location in points)
                {
                    var t = character.transform.DeepFind(location);
                    GameObject.Instantiate(prefab, t).SetActive(true);
                }
            }
        }

        public override bool SupercedesEvolution(SE_RAEvolution other)
        {
            // True for any attack-bonus evolution, including another instance of the same type.
            return other is SERA_BaseAttackBonuses;
        }
    }
}

/*
 * Physical attack bonuses in three tiers: Stout, Bulky and Massive. Each adds the same bonus to
 * blunt, pierce and slash damage. Templates are children of one asset-bundle root, loaded once,
 * whose renderers get a white trail material taken from an Eikthyr attack effect. Each tier picks
 * its child by DisplayName into its own static field; Massive also swaps in a tombstone particle
 * material.
 */
using System;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution
{
    public class SERA_Stout : SERA_BaseAttackBonuses
    {
        /// <summary>
        /// Static in the base class, so Stout, Bulky and Massive share one loaded and patched root.
        /// </summary>
        static protected GameObject RootPrefab;
        static GameObject Prefab;

        public SERA_Stout()
        {
            DisplayName = "Stout";
            Color = "969696";
            Multiplier = 0.1f;
        }
        protected override GameObject GetEffectPrefab()
        {
            return Prefab;
        }
        protected GameObject GetMyPrefab()
        {
            if (!RootPrefab)
            {
                Material plainTrailMat = new Material(ZNetScene.instance.GetPrefab("Eikthyr").GetComponent<Humanoid>()
                                              .m_defaultItems[2].GetComponent<ItemDrop>()
                                              .m_itemData.m_shared.m_triggerEffect.m_effectPrefabs[0].m_prefab
                                              .transform.DeepFind("lightning").gameObject.GetComponent<ParticleSystemRenderer>()
                                              .material);
                RootPrefab = Plugin.AssetBundle.LoadAsset<GameObject>("Assets/Prefabs/PhysicalAttackEvolutionsFX.prefab");
                for (int i = 0; i < RootPrefab.transform.childCount; i++)
                {
                    ParticleSystemRenderer pr = RootPrefab.transform.GetChild(i).gameObject.GetComponent<ParticleSystemRenderer>();

                    // All children share this one material, so the color is set to white each
                    // pass.
                    plainTrailMat.SetColor("_Color", UnityEngine.Color.white);
                    pr.trailMaterial = plainTrailMat;
                }
                GameObject.DontDestroyOnLoad(RootPrefab);
            }
            return RootPrefab.transform.Find(DisplayName).gameObject;
        }
        protected override GameObject SetupEffect()
        {
            Prefab = GetMyPrefab();
            return Prefab;

        }
        public override void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
        {
            // Each of the three damage types receives the bonus, so the hit gains three times it.
            // Example: 50 total × 0.1 = 5, adding 5 blunt, 5 pierce and 5 slash.
            int bonus = Math.Max(1, (int)(hitData.GetTotalDamage() * Multiplier));

            hitData.m_damage.m_blunt += bonus;
            hitData.m_damage.m_pierce += bonus;
            hitData.m_damage.m_slash += bonus;
            base.ModifyAttack(skill, ref hitData);
        }
    }
    public class SERA_Bulky : SERA_Stout
    {
        /// <summary>
        /// Hides Stout's field, so each tier caches its own child of the shared root.
        /// </summary>
        static GameObject Prefab;

        public SERA_Bulky()
        {
            DisplayName = "Bulky";
            Multiplier = 0.2f;
            DefaultMinLevel = 2;
            DefaultEvolutionCost = 2;
            DefaultSelectionWeight = 200;
        }
        protected override GameObject GetEffectPrefab()
        {
            return Prefab;
        }
        protected override GameObject SetupEffect()
        {
            Prefab = GetMyPrefab();
            return Prefab;
        }
    }
    public class SERA_Massive : SERA_Stout
    {
        static GameObject Prefab;

        public SERA_Massive()
        {
            DisplayName = "Massive";
            Multiplier = 0.4f;
            DefaultMinLevel = 3;
            DefaultEvolutionCost = 3;
            DefaultSelectionWeight = 300;
        }
        protected override GameObject GetEffectPrefab()
        {
            return Prefab;
        }
        protected override GameObject SetupEffect()
        {
            Material plainTrailMat = new Material(ZNetScene.instance.GetPrefab("Player_tombstone").transform
                                                    .DeepFind("Particle System").gameObject.GetComponent<ParticleSystemRenderer>()
                                                    .material);
            Prefab = GetMyPrefab();
            // Sets sharedMaterial on the first child of the shared root's "Massive" child, so
            // every later clone of it uses the tombstone material.
            Prefab.transform.GetChild(0).gameObject.GetComponent<ParticleSystemRenderer>().sharedMaterial = plainTrailMat;
            return Prefab;
        }
    }
}

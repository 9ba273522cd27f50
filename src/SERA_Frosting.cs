/*
 * Frost attack bonuses in three tiers: Frosting, Chilling and Freezing. Each tier adds frost
 * damage equal to a fraction of the hit's total damage (0.25, 0.5, 1.0), and the deeper tiers
 * raise the default level, cost and weight. Each class builds its own cyan particle template once
 * from game projectile prefabs, keeps it in its own static field, disables it and marks it
 * DontDestroyOnLoad so Setup can clone it onto creatures.
 */
using System;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution
{
    public class SERA_Frosting : SERA_BaseAttackBonuses
    {
        /// <summary>
        /// Static, so shared by every Frosting instance; null until the first Setup on a
        /// non-dedicated instance.
        /// </summary>
        static GameObject FrostingPrefab;

        public SERA_Frosting()
        {
            DisplayName = "Frosting";
            Color = "65F4FF";
            // Only the multiplier is set, so level, cost and weight keep the base defaults of 1,
            // 0, 1 and 100.
            Multiplier = 0.25f;
        }
        protected override GameObject GetEffectPrefab()
        {
            return FrostingPrefab;
        }
        protected override GameObject SetupEffect()
        {
            var prefab = ZNetScene.instance.GetPrefab("bow_projectile_frost");

            // A copy is edited, not the projectile's own child, so the game's frost arrow keeps
            // its look.
            FrostingPrefab = UnityEngine.Object.Instantiate(prefab.transform.DeepFind("sparcs_world").gameObject, Vector3.zero, Quaternion.identity);

            var ps = FrostingPrefab.GetComponent<ParticleSystem>();
            var main = ps.main;
            var emission = ps.emission;

            main.startLifetime = new ParticleSystem.MinMaxCurve(0.25f, 0.5f);
            // The same cyan as the Color string "65F4FF".
            UnityEngine.Color col = new UnityEngine.Color(0.396f, 0.957f, 1);
            main.startColor = new ParticleSystem.MinMaxGradient(col, UnityEngine.Color.white);

            emission.rateOverTime = 25f;

            FrostingPrefab.GetComponent<ParticleSystemRenderer>().material.SetColor("_Color", col);
            // Inactive so the template itself never renders; Setup activates each clone.
            FrostingPrefab.SetActive(false);
            GameObject.DontDestroyOnLoad(FrostingPrefab);
            return FrostingPrefab;
        }
        public override void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
        {
            // Total is read before frost is added, and the bonus is at least 1. Example: 30 total
            // × 0.25 = 7.5, truncated to 7; 2 × 0.25 = 0.5 truncates to 0 and is raised to 1.
            int bonus = Math.Max(1, (int)(hitData.m_damage.GetTotalDamage() * Multiplier));

            hitData.m_damage.m_frost += bonus;
            base.ModifyAttack(skill, ref hitData);
        }
    }
    public class SERA_Chilling : SERA_Frosting
    {
        /// <summary>
        /// Own static field, because a shared one would make Chilling reuse Frosting's template.
        /// </summary>
        static GameObject ChillingPrefab;

        /// <summary>
        /// The Frosting constructor runs first, so Color is inherited and the name and multiplier
        /// are overwritten here.
        /// </summary>
        public SERA_Chilling()
        {
            DisplayName = "Chilling";
            Multiplier = 0.5f;
            DefaultMinLevel = 2;
            DefaultEvolutionCost = 2;
            DefaultSelectionWeight = 200;
        }
        protected override GameObject GetEffectPrefab()
        {
            return ChillingPrefab;
        }
        protected override GameObject SetupEffect()
        {
            var prefab = ZNetScene.instance.GetPrefab("hatchling_cold_projectile");

            // Empty root holding two cloned children, flames and sparcs, recolored to the same
            // cyan.
            ChillingPrefab = new GameObject();

            GameObject flames = UnityEngine.Object.Instantiate(prefab.transform.DeepFind("flames").gameObject, ChillingPrefab.transform);
            // The main module is a struct view onto the system, so assignments through this local
            // take effect without writing it back.
            var main = flames.GetComponent<ParticleSystem>().main;
            UnityEngine.Color col = new UnityEngine.Color(0.396f, 0.957f, 1);

            main.startColor = new ParticleSystem.MinMaxGradient(col, UnityEngine.Color.white);
            flames.GetComponent<ParticleSystemRenderer>().material.SetColor("_Color", col);

            GameObject sparcs = UnityEngine.Object.Instantiate(prefab.transform.DeepFind("sparcs_world").gameObject, ChillingPrefab.transform);
            main = sparcs.GetComponent<ParticleSystem>().main;

            main.startColor = new ParticleSystem.MinMaxGradient(col, UnityEngine.Color.white);
            sparcs.GetComponent<ParticleSystemRenderer>().material.SetColor("_Color", col);

            ChillingPrefab.SetActive(false);
            GameObject.DontDestroyOnLoad(ChillingPrefab);

            return ChillingPrefab;
        }
    }
    public class SERA_Freezing : SERA_Frosting
    {
        static GameObject FreezingPrefab;

        public SERA_Freezing()
        {
            DisplayName = "Freezing";
            Multiplier = 1.0f;
            DefaultMinLevel = 3;
            DefaultEvolutionCost = 3;
            DefaultSelectionWeight = 300;
        }
        protected override GameObject GetEffectPrefab()
        {
            return FreezingPrefab;
        }
        protected override GameObject SetupEffect()
        {
            var prefab = ZNetScene.instance.GetPrefab("hatchling_cold_projectile");

            FreezingPrefab = new GameObject();

            GameObject flames = UnityEngine.Object.Instantiate(prefab.transform.DeepFind("flames").gameObject, FreezingPrefab.transform);
            var main = flames.GetComponent<ParticleSystem>().main;
            UnityEngine.Color col = new UnityEngine.Color(0.396f, 0.957f, 1);

            main.startColor = new ParticleSystem.MinMaxGradient(col, UnityEngine.Color.white);

            GameObject sparcs = UnityEngine.Object.Instantiate(prefab.transform.DeepFind("sparcs_world").gameObject, FreezingPrefab.transform);
            main = sparcs.GetComponent<ParticleSystem>().main;
            main.startColor = new ParticleSystem.MinMaxGradient(col, UnityEngine.Color.white);

            var prefab2 = ZNetScene.instance.GetPrefab("Dragon");

            // Takes the trail-start effect of the Dragon's sixth default item and reuses its
            // "clouds" child.
            prefab2 = prefab2.GetComponent<Humanoid>().m_defaultItems[5].GetComponent<ItemDrop>().m_itemData.m_shared.m_trailStartEffect.m_effectPrefabs[0].m_prefab;

            GameObject clouds = UnityEngine.Object.Instantiate(prefab2.transform.DeepFind("clouds").gameObject, FreezingPrefab.transform);
            clouds.transform.localPosition = Vector3.zero; //In case it's otherwise reset
            var ps = clouds.GetComponent<ParticleSystem>();

            // The clouds are turned into a small looping sphere emitter of slow, long-lived,
            // slightly falling particles.
            main = ps.main;
            main.duration = 1;
            main.loop = true;
            main.startLifetime = new ParticleSystem.MinMaxCurve(1.0f, 2.0f);
            main.startSpeed = new ParticleSystem.MinMaxCurve(0.0f, 0.5f);
            main.startSize = new ParticleSystem.MinMaxCurve(1.0f, 2.0f);
            main.gravityModifier = 0.025f;

            var emission = ps.emission;

            emission.rateOverTime = 50f;

            var shape = ps.shape;

            shape.shapeType = ParticleSystemShapeType.Sphere;
            shape.radius = 0.07f;
            shape.radiusThickness = 1.0f;

            FreezingPrefab.SetActive(false);
            GameObject.DontDestroyOnLoad(FreezingPrefab);

            return FreezingPrefab;
        }
    }
}

/*
 * Fire attack bonuses in three tiers: Smoldering, Flaming and Blazing. Each adds fire damage of
 * 0.25, 0.5 or 1.0 times the hit's total damage, at least 1, with the deeper tiers raising default
 * level, cost and weight. Templates come from the fire arrow projectile and the Torch item, each
 * built once into its own static field, disabled and kept across scene loads.
 */
using System;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution
{
    public class SERA_Smoldering : SERA_BaseAttackBonuses
    {
        static GameObject SmolderingPrefab;

        public SERA_Smoldering()
        {
            DisplayName = "Smoldering";
            Color = "FF6523";
            Multiplier = 0.25f;
        }
        protected override GameObject GetEffectPrefab()
        {
            return SmolderingPrefab;
        }
        protected override GameObject SetupEffect()
        {
            SmolderingPrefab = UnityEngine.Object.Instantiate(ZNetScene.instance.GetPrefab("bow_projectile_fire")
                                                    .transform.DeepFind("flames_local").gameObject);
            // Reset so the clone sits exactly on the attach point it is parented to.
            SmolderingPrefab.transform.localPosition = Vector3.zero; //In case it's otherwise reset
            var ps = SmolderingPrefab.GetComponent<ParticleSystem>();
            var main = ps.main;
            var shape = ps.shape;

            //For differentiation from the systems above and below
            main.simulationSpace = ParticleSystemSimulationSpace.World;
            shape.radius = 0.1f;

            SmolderingPrefab.SetActive(false);
            GameObject.DontDestroyOnLoad(SmolderingPrefab);
            return SmolderingPrefab;

        }
        /// <summary>
        /// Example: 40 total × 0.25 adds 10 fire; any hit under 4 total still adds 1.
        /// </summary>
        public override void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
        {
            int bonus = Math.Max(1, (int)(hitData.m_damage.GetTotalDamage() * Multiplier));

            hitData.m_damage.m_fire += bonus;
            base.ModifyAttack(skill, ref hitData);
        }
    }
    public class SERA_Flaming : SERA_Smoldering
    {
        static GameObject FlamingPrefab;

        public SERA_Flaming()
        {
            DisplayName = "Flaming";
            Multiplier = 0.5f;
            DefaultMinLevel = 2;
            DefaultEvolutionCost = 2;
            DefaultSelectionWeight = 200;
        }
        protected override GameObject GetEffectPrefab()
        {
            return FlamingPrefab;
        }
        protected override GameObject SetupEffect()
        {
            var prefab = ZNetScene.instance.GetPrefab("bow_projectile_fire");
            
            // Empty root combining the projectile's local and world flames.
            FlamingPrefab = new GameObject();
            GameObject localFlames = UnityEngine.Object.Instantiate(prefab.transform.DeepFind("flames_local").gameObject, FlamingPrefab.transform);
            GameObject worldFlames = UnityEngine.Object.Instantiate(prefab.transform.DeepFind("flames").gameObject, FlamingPrefab.transform);

            localFlames.transform.localPosition = Vector3.zero; //In case it's otherwise reset
            worldFlames.transform.localPosition = Vector3.zero; //In case it's otherwise reset

            FlamingPrefab.SetActive(false);
            GameObject.DontDestroyOnLoad(FlamingPrefab);
            return FlamingPrefab;
        }
    }
    public class SERA_Blazing : SERA_Smoldering
    {
        static GameObject BlazingPrefab;

        public SERA_Blazing()
        {
            DisplayName = "Blazing";
            Multiplier = 1.0f;
            DefaultMinLevel = 3;
            DefaultEvolutionCost = 3;
            DefaultSelectionWeight = 300;
        }
        protected override GameObject GetEffectPrefab()
        {
            return BlazingPrefab;
        }
        protected override GameObject SetupEffect()
        {
            // Looked up from ObjectDB, not ZNetScene, since the Torch is an item; the variable is
            // then reused for the cloned flame child.
            BlazingPrefab = ObjectDB.instance.GetItemPrefab("Torch");
            BlazingPrefab = UnityEngine.Object.Instantiate(BlazingPrefab.transform.DeepFind("flame").gameObject);
            BlazingPrefab.transform.localPosition = Vector3.zero; //In case it's otherwise reset
            var ps = BlazingPrefab.transform.DeepFind("flames").gameObject.GetComponent<ParticleSystem>();
            var main = ps.main;
            var vel = ps.velocityOverLifetime;

            main.startLifetime = new ParticleSystem.MinMaxCurve(0.6f, 1.0f);
            main.startSize = 0.5f;
            // Particles get an upward velocity of 1 so the flame rises from the creature.
            vel.y = 1.0f;
            // Removing the local flames leaves only the reworked world flames in the template.
            UnityEngine.Object.Destroy(BlazingPrefab.transform.DeepFind("flames_local").gameObject);

            BlazingPrefab.SetActive(false);
            GameObject.DontDestroyOnLoad(BlazingPrefab);
            return BlazingPrefab;
        }
    }
}

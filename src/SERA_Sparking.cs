/*
 * Lightning attack bonus adding a fraction of total damage as lightning damage. Its template is a
 * child of an asset-bundle root whose children are restyled once with Eikthyr's lightning material
 * and color gradient.
 */
using System;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution
{
    public class SERA_Sparking : SERA_BaseAttackBonuses
    {
        static GameObject RootPrefab;
        static GameObject Prefab;

        public SERA_Sparking()
        {
            DisplayName = "Sparking";
            Color = "00A9FF";
            Multiplier = 0.25f;
        }
        protected override GameObject GetEffectPrefab()
        {
            return Prefab;
        }
        protected GameObject GetMyPrefab()
        {
            // The root is loaded and patched only once: every child renderer gets a copy of the
            // Eikthyr hit-effect material and its color-over-lifetime gradient.
            if (!RootPrefab)
            {
                var eikLightningPrefab = ZNetScene.instance.GetPrefab("Eikthyr").GetComponent<Humanoid>()
                                              .m_defaultItems[1].GetComponent<ItemDrop>()
                                              .m_itemData.m_shared.m_hitEffect.m_effectPrefabs[0].m_prefab;
                var eikLightningPS = eikLightningPrefab.GetComponent<ParticleSystem>();
                var eikLightningPRL = eikLightningPrefab.GetComponent<ParticleSystemRenderer>();
                var eikLightningColor = eikLightningPS.colorOverLifetime;

                // A new Material copy, so the shared settings do not write into Eikthyr's own
                // effect material.
                Material plainLightningMat = new Material(eikLightningPRL.material);
                RootPrefab = Plugin.AssetBundle.LoadAsset<GameObject>("Assets/Prefabs/LightningAttackEvolutionsFX.prefab");
                for (int i = 0; i < RootPrefab.transform.childCount; i++)
                {
                    var cgo = RootPrefab.transform.GetChild(i).gameObject;
                    var colorOverLifetime = cgo.GetComponent<ParticleSystem>().colorOverLifetime;

                    cgo.GetComponent<ParticleSystemRenderer>().sharedMaterial = plainLightningMat;
                    colorOverLifetime.color = new ParticleSystem.MinMaxGradient(eikLightningColor.color.gradient);
                }
                GameObject.DontDestroyOnLoad(RootPrefab);
            }
            // Requires a direct child named exactly DisplayName, such as "Sparking".
            return RootPrefab.transform.Find(DisplayName).gameObject;
        }
        protected override GameObject SetupEffect()
        {
            Prefab = GetMyPrefab();
            return Prefab;

        }
        public override void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
        {
            // Example: 20 total × 0.25 adds 5 lightning damage.
            int bonus = Math.Max(1, (int)(hitData.m_damage.GetTotalDamage() * Multiplier));

            hitData.m_damage.m_lightning += bonus;
            base.ModifyAttack(skill, ref hitData);
        }
    }
}

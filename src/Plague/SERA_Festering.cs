/*
 * Adds poison to each attack in proportion to its total damage and defines a small green splash
 * particle effect, cloned from Bonemass's wetsplsh child. Rotting and Decaying extend this class
 * as higher plague tiers.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Festering : SERA_BaseAttackBonuses {
    static GameObject Prefab;

    public SERA_Festering() {
      DisplayName = "Festering";

      Color = "74C242";

      Multiplier = 0.25f;
    }

    protected override GameObject GetEffectPrefab() {
      return Prefab;
    }

    protected override GameObject SetupEffect() {
      Prefab = ZNetScene.instance.GetPrefab("Bonemass");
      Prefab = UnityEngine.Object.Instantiate(Prefab.transform.DeepFind("wetsplsh").gameObject);
      Prefab.transform.localScale = Vector3.one;
      ParticleSystem obj = Prefab.GetComponent<ParticleSystem>();

      var main = obj.main;
      var emission = obj.emission;
      var shape = obj.shape;

      main.startLifetime = new ParticleSystem.MinMaxCurve(1, 1.5f);
      main.startSpeed = new ParticleSystem.MinMaxCurve(0.1f, 0.4f);
      main.startSize = new ParticleSystem.MinMaxCurve(0.3f, 0.6f);
      emission.rateOverTime = 4;
      shape.shapeType = ParticleSystemShapeType.Sphere;
      shape.radius = 0.1f;
      shape.rotation = Vector3.zero;
      shape.scale = Vector3.one;

      Prefab.transform.localPosition = Vector3.zero;

      Prefab.SetActive(false);

      UnityEngine.Object.DontDestroyOnLoad(Prefab);

      return Prefab;
    }

    /// <summary>
    /// Poison is the total damage times Multiplier, truncated but at least 1. At 0.25 a 30-damage
    /// hit gains 7 poison and a 2-damage hit gains 1 rather than 0. The poison is added before the
    /// base call, so the base already sees it.
    /// </summary>
    public override void ModifyAttack(Skills.SkillType skill, ref HitData hitData) {
      int poisonDmg = Math.Max(1, (int)(hitData.m_damage.GetTotalDamage() * Multiplier));

      hitData.m_damage.m_poison += poisonDmg;

      base.ModifyAttack(skill, ref hitData);
    }
  } // SERA_Festering
}

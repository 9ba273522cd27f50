/*
 * Middle move tier: Multiplier 0.5 adds half the base speed and jump, and its copy of the shared
 * spark effect emits 30 particles per second, between Nimble's 15 and Swift's 50.
 */
using UnityEngine;

namespace RampantEvolution {
  public class SERA_Agile : SERA_BaseMove {
    static GameObject EffectPrefab;

    public SERA_Agile() {
      DisplayName = "Agile";
      DefaultMinLevel = 2;
      DefaultEvolutionCost = 2;
      Multiplier = 0.5f;
    }

    protected override GameObject SetupEffect() {
      EffectPrefab = base.SetupEffect();

      ParticleSystem effectObj = EffectPrefab.GetComponent<ParticleSystem>();
      var effectEmission = effectObj.emission;

      effectEmission.rateOverTime = 30;

      return EffectPrefab;
    }

    protected override GameObject GetEffectPrefab() {
      return EffectPrefab;
    }

  } // SERA_Agile
} // namespace RampantEvolution

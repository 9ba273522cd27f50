/*
 * Lowest move tier: Multiplier 0.25 adds a quarter of the base speed and jump, and its copy of the
 * shared spark effect emits 15 particles per second, the sparsest of the three tiers.
 */
using UnityEngine;

namespace RampantEvolution {
  public class SERA_Nimble : SERA_BaseMove {
    static GameObject EffectPrefab;

    public SERA_Nimble() {
      DisplayName = "Nimble";
      DefaultMinLevel = 1;
      DefaultEvolutionCost = 1;
      Multiplier = 0.25f;
    }

    protected override GameObject SetupEffect() {
      EffectPrefab = base.SetupEffect();

      ParticleSystem effectObj = EffectPrefab.GetComponent<ParticleSystem>();
      var effectEmission = effectObj.emission;

      effectEmission.rateOverTime = 15;

      return EffectPrefab;
    }

    protected override GameObject GetEffectPrefab() {
      return EffectPrefab;
    }

  } // SERA_Nimble
} // namespace RampantEvolution

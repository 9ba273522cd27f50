/*
 * Top move tier: Multiplier 1 adds the full base speed and jump, and its spark effect emits 50
 * particles per second. With the highest multiplier, it supersedes Nimble and Agile.
 */
using UnityEngine;

namespace RampantEvolution {
  public class SERA_Swift : SERA_BaseMove {
    static GameObject EffectPrefab;

    public SERA_Swift() {
      DisplayName = "Swift";
      DefaultMinLevel = 3;
      DefaultEvolutionCost = 3;
      Multiplier = 1f;
    }

    protected override GameObject SetupEffect() {
      EffectPrefab = base.SetupEffect();

      ParticleSystem effectObj = EffectPrefab.GetComponent<ParticleSystem>();
      var effectEmission = effectObj.emission;

      effectEmission.rateOverTime = 50;

      return EffectPrefab;
    }

    protected override GameObject GetEffectPrefab() {
      return EffectPrefab;
    }

  } // SERA_Swift
} // namespace RampantEvolution

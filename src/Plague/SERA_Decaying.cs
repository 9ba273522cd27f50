/*
 * Builds the Decaying visual by cloning Rotting's finished effect, thickening its flies and adding
 * a poison cloud taken from the bow_projectile_poison prefab.
 */
using System;

using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Decaying : SERA_Rotting {
    static GameObject Prefab;

    public SERA_Decaying() {
      DisplayName = "Decaying";

      Multiplier = 1f;

      DefaultMinLevel = 3;
      DefaultEvolutionCost = 3;
      DefaultSelectionWeight = 300;
    }

    protected override GameObject GetEffectPrefab() {
      return Prefab;
    }

    protected override GameObject SetupEffect() {
      Prefab = new GameObject();

      // Reads Rotting's static template and builds it, with Festering's beneath it, if it doesn't
      // exist yet, so the tiers can be set up in any order.
      GameObject other = base.GetEffectPrefab();

      if (!other) {
        other = base.SetupEffect();
      }

      UnityEngine.Object.Destroy(Prefab);
      Prefab = UnityEngine.Object.Instantiate(other);

      // Rotting renamed this child to flies, so this lookup depends on that name.
      other = Prefab.transform.DeepFind("flies").gameObject;

      ParticleSystem groundObj = other.GetComponent<ParticleSystem>();
      var emission = groundObj.emission;
      var shape = groundObj.shape;

      emission.rateOverTime = 10;
      shape.radius = 0.5f;

      other = ZNetScene.instance.GetPrefab("bow_projectile_poison");
      other = UnityEngine.Object.Instantiate(other.transform.DeepFind("poisoncloud").gameObject, Prefab.transform);

      other.transform.localPosition = Vector3.zero;

      Prefab.transform.localPosition = Vector3.zero;

      // Inactive template kept across scene loads.
      Prefab.SetActive(false);

      UnityEngine.Object.DontDestroyOnLoad(Prefab);

      return Prefab;
    }
  } // SERA_Decaying
}

/*
 * Builds the Rotting visual under an empty root: a busier copy of Festering's splash plus a
 * recoloured flies particle system from Bonemass. The poison Multiplier rises to half of each
 * hit's total damage.
 */
using System;

using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Rotting : SERA_Festering {
    static GameObject Prefab;

    public SERA_Rotting() {
      DisplayName = "Rotting";

      Multiplier = 0.5f;

      DefaultMinLevel = 2;
      DefaultEvolutionCost = 2;
      DefaultSelectionWeight = 200;
    }

    protected override GameObject GetEffectPrefab() {
      return Prefab;
    }

    protected override GameObject SetupEffect() {
      Prefab = new GameObject();

      // Builds Festering's template if it doesn't exist yet.
      GameObject other = base.GetEffectPrefab();

      if (!other) {
        other = base.SetupEffect();
      }

      other = UnityEngine.Object.Instantiate(other, Prefab.transform);
      ParticleSystem groundObj = other.GetComponent<ParticleSystem>();
      var emission = groundObj.emission;
      var shape = groundObj.shape;

      emission.rateOverTime = 10;
      shape.radius = 0.2f;

      other.transform.localPosition = Vector3.zero;

      // The copied template was inactive; activating the child lets it show whenever the root is
      // active.
      other.SetActive(true);

      other = ZNetScene.instance.GetPrefab("Bonemass");
      other = UnityEngine.Object.Instantiate(other.transform.DeepFind("flies").gameObject, Prefab.transform);

      // Instantiate appends (Clone) to the name; resetting it lets Decaying find this child by
      // name.
      other.name = "flies";
      other.transform.localScale = Vector3.one;
      other.transform.localPosition = Vector3.zero;
      ParticleSystem obj = other.GetComponent<ParticleSystem>();

      var main = obj.main;
      emission = obj.emission;
      shape = obj.shape;

      main.startLifetime = new ParticleSystem.MinMaxCurve(1, 3);
      main.startColor = new ParticleSystem.MinMaxGradient(
        new Color(111.0f / 255.0f, 95.0f / 255.0f, 31f / 255.0f),
        new Color(137f / 255.0f, 295.0f / 255.0f, 0)
      );
      emission.rateOverTime = 4;
      shape.scale = Vector3.one;
      shape.radius = 0.25f;

      Prefab.transform.localPosition = Vector3.zero;

      Prefab.SetActive(false);

      UnityEngine.Object.DontDestroyOnLoad(Prefab);

      return Prefab;
    }
  } // SERA_Rotting
}

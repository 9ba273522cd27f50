/*
 * Builds and holds the visual for Jolting, the weaker sparking tier. SetupEffect clones
 * GetMyPrefab's object, attaches a lightning particle system copied from the Eikthyr prefab's
 * third default item, and keeps the result in a static field for GetEffectPrefab.
 */
using System;

using HarmonyLib;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Jolting : SERA_Sparking {
    /// <summary>
    /// One shared template for all Jolting instances, null until SetupEffect runs.
    /// </summary>
    static GameObject Prefab;

    public SERA_Jolting() {
      DisplayName = "Jolting";
      Multiplier = 0.5f;
      DefaultMinLevel = 2;
      DefaultEvolutionCost = 2;
      DefaultSelectionWeight = 200;
    }

    protected override GameObject GetEffectPrefab() {
      return Prefab;
    }

    protected override GameObject SetupEffect() {
      Prefab = UnityEngine.Object.Instantiate(GetMyPrefab());

      // instantiate it
      GameObject lightningEffect = UnityEngine.Object.Instantiate(
        ZNetScene.instance.GetPrefab("Eikthyr").GetComponent<Humanoid>().m_defaultItems[2].GetComponent<ItemDrop>().m_itemData.m_shared.m_triggerEffect.m_effectPrefabs[0].m_prefab.transform.DeepFind("lightning").gameObject,
        Prefab.transform
      );

      // configure lightning
      ParticleSystem lightningObj = lightningEffect.GetComponent<ParticleSystem>();
      var lightningMain = lightningObj.main;
      var lightningEmissions = lightningObj.emission;
      // The burst is read as a copy and must be written back with SetBurst; the other modules
      // apply their changes directly.
      var lightningBurst = lightningEmissions.GetBurst(0);
      var lightningShape = lightningObj.shape;
      var lightningNoise = lightningObj.noise;

      lightningMain.loop = true;
      lightningMain.startLifetime = new ParticleSystem.MinMaxCurve(0.15f, 0.35f);
      lightningMain.startSpeed = 1f;

      lightningEmissions.rateOverTime = 5f;
      // A burst count of zero leaves only the steady 5 particles per second, sparser than Arcing's
      // 20 per second plus bursts of 4.
      lightningBurst.count = 0f;
      lightningEmissions.SetBurst(0, lightningBurst);

      lightningShape.radius = 0.1f;
      lightningShape.rotation = Vector3.zero;

      lightningNoise.strength = 1f;
      lightningNoise.positionAmount = 1f;

      lightningEffect.transform.localPosition = Vector3.zero;


      // Inactive template that survives scene loads.
      Prefab.SetActive(false);

      UnityEngine.Object.DontDestroyOnLoad(Prefab);

      return Prefab;
    }
  } // SERA_Jolting
}

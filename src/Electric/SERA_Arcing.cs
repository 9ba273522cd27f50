/*
 * Builds and holds the visual for the Arcing evolution, a stronger tier of SERA_Sparking.
 * SetupEffect clones the object from GetMyPrefab, parents a looping lightning particle system
 * copied from the Eikthyr prefab under it, and stores the result in a static field that
 * GetEffectPrefab returns.
 */
using System;

using HarmonyLib;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Arcing : SERA_Sparking {
    /// <summary>
    /// Static, so all Arcing instances share one template; it stays null until SetupEffect assigns
    /// it.
    /// </summary>
    static GameObject Prefab;

    public SERA_Arcing() {
      DisplayName = "Arcing";
      Multiplier = 1f;
      DefaultMinLevel = 3;
      DefaultEvolutionCost = 3;
      DefaultSelectionWeight = 300;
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
      // Particle modules are structs that write straight through to the system, but the burst is a
      // copy and only takes effect through SetBurst below.
      var lightningMain = lightningObj.main;
      var lightningEmissions = lightningObj.emission;
      var lightningBurst = lightningEmissions.GetBurst(0);
      var lightningShape = lightningObj.shape;
      var lightningNoise = lightningObj.noise;

      lightningMain.loop = true;
      lightningMain.startLifetime = new ParticleSystem.MinMaxCurve(0.2f, 0.4f);
      lightningMain.startSpeed = 2;

      lightningEmissions.rateOverTime = 20f;
      lightningBurst.count = 4f;
      lightningEmissions.SetBurst(0, lightningBurst);

      lightningShape.radius = 0.1f;
      lightningShape.rotation = Vector3.zero;

      lightningNoise.strength = 1f;
      lightningNoise.positionAmount = 1f;

      lightningEffect.transform.localPosition = Vector3.zero;


      // Kept inactive so the template itself never shows, and DontDestroyOnLoad keeps it alive
      // across scene loads.
      Prefab.SetActive(false);

      UnityEngine.Object.DontDestroyOnLoad(Prefab);

      return Prefab;
    }
  } // SERA_Arcing
}

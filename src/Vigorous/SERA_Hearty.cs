/*
 * Raises a creature's maximum health by a tier Multiplier and, on clients, overlays a pulsing red
 * displacement ghost on its meshes. Setup adjusts health and loads the shared material. On its
 * first call, UpdateStatusEffect creates a per-instance material copy and ghost renderers, then
 * drives the pulse every frame through UpdateEffect, which Robust and Vigorous override.
 */
using System;
using System.Linq;

using HarmonyLib;
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Hearty : SE_RAEvolution {
    static Material DisplaceMat;

    protected Material DM;

    protected float Multiplier;

    protected float EffectTime;

    public SERA_Hearty() : base(200) {
      DisplayName = "Hearty";
      Color = "FF717C";

      Multiplier = 0.25f;
    }

    public override void Setup(Character character) {
      base.Setup(character);

      // Computed from the prefab's base health, not the current maximum, so repeated setups don't
      // compound: 200 with Multiplier 0.25 gives 250. A creature at full health is topped up to
      // the new maximum.
      float newHealth = ZNetScene.instance.GetPrefab(Utils.GetPrefabName(character.gameObject)).GetComponent<Character>().m_health * (1 + Multiplier);
      bool atFullHealth = character.GetHealth() >= character.GetMaxHealth();
      character.SetMaxHealth(newHealth);
      if (atFullHealth) { character.SetHealth(newHealth); }

      if (ZNet.instance.IsDedicated()) { return; }

      // A random phase of up to 10 seconds offsets each creature's pulse.
      EffectTime = UnityEngine.Random.value * 10;

      if (DisplaceMat == null) {
        DisplaceMat = Plugin.AssetBundle.LoadAsset<Material>("Assets/Materials/Displacement.mat");
      }

    }

    protected void SetDMColor(float alpha) {
      DM.SetColor("_Color", new Color(1, 0, 0, alpha));
    }

    protected void SetDMDisplacement(float dist) {
      DM.SetFloat("_Displacement", dist);
    }

    protected virtual void UpdateEffect(float dt) {
      // Sine clamped at zero: the overlay shows for half of each cycle of about 3.14 seconds,
      // peaking at alpha 0.15 and displacement 0.03.
      float alpha = Mathf.Max(Mathf.Sin(EffectTime * 2), 0);
      SetDMColor(0.15f * alpha);
      SetDMDisplacement(0.03f * alpha);
    }

    public override void UpdateStatusEffect(float dt) {
      base.UpdateStatusEffect(dt);

      if (ZNet.instance.IsDedicated()) { return; }

      if (DM == null) {
        DM = new Material(DisplaceMat);

        foreach (var smr in m_character.GetComponentsInChildren<SkinnedMeshRenderer>()) {
          if (smr.enabled && smr.gameObject.activeInHierarchy) {
            var ghost = UnityEngine.Object.Instantiate(smr.gameObject, smr.transform.parent).GetComponent<SkinnedMeshRenderer>();
            ghost.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            ghost.receiveShadows = false;
            ghost.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            ghost.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            ghost.skinnedMotionVectors = false;
            ghost.allowOcclusionWhenDynamic = false;
            ghost.material = DM;
          }
        }
      }

      EffectTime += dt;

      UpdateEffect(dt);
    }

    /// <summary>
    /// Any Hearty-derived evolution, including Robust and Vigorous, supersedes any other.
    /// </summary>
    public override bool SupercedesEvolution(SE_RAEvolution other) { return other is SERA_Hearty; }
  } // SERA_Hearty
} // namespace RampantEvolution

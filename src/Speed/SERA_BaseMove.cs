/*
 * Base for the speed evolutions: it scales movement and jump by a per-tier Multiplier and attaches
 * spark particles to a creature's body and feet. Each subclass keeps its own static template,
 * which Setup builds through SetupEffect the first time it finds none.
 */
using System;

using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public abstract class SERA_BaseMove : SE_RAEvolution {
    protected float Multiplier;

    protected abstract GameObject GetEffectPrefab();

    public SERA_BaseMove() : base(250) {
      Color = "FFFFAD";
    }

    /// <summary>
    /// Clones the carapace projectile's sparks, slows them, and turns the hemisphere emitter by -90
    /// degrees about X.
    /// </summary>
    protected virtual GameObject SetupEffect() {
      GameObject swiftEffect = UnityEngine.Object.Instantiate(
        ZNetScene.instance.GetPrefab("bow_projectile_carapace").transform.DeepFind("sparcs_world").gameObject
      );

      swiftEffect.transform.localPosition = new Vector3();

      ParticleSystem swiftObj = swiftEffect.GetComponent<ParticleSystem>();
      var swiftMain = swiftObj.main;
      var swiftShape = swiftObj.shape;

      swiftMain.startSpeed = new ParticleSystem.MinMaxCurve(0.2f, 0.4f);
      swiftMain.gravityModifier = 0.02f;

      swiftShape.shapeType = ParticleSystemShapeType.Hemisphere;
      swiftShape.radius = 0.08f;
      swiftShape.rotation = new Vector3(1, 0, 0) * -90;

      swiftEffect.SetActive(false);
      UnityEngine.Object.DontDestroyOnLoad(swiftEffect);

      return swiftEffect;
    }

    public override void Setup(Character character) {
      base.Setup(character);

      // Dedicated servers skip the visuals; the base setup above has already run.
      if (ZNet.instance.IsDedicated()) { return; }

      GameObject prefab = GetEffectPrefab();

      if (!prefab) {
        prefab = SetupEffect();
      }

      if (prefab) {
        // One clone for each attach point that AttachHelper lists for this creature's body and
        // feet.
        foreach (string attachPoint in AttachHelper.GetAttachPoints(character.m_name, AttachHelper.EAttachLocation.Body, AttachHelper.EAttachLocation.Feet)) {
          Transform attachTransform = character.transform.DeepFind(attachPoint);
          GameObject part = UnityEngine.Object.Instantiate(prefab, attachTransform);
          part.SetActive(true);
        }
      }
    }

    /// <summary>
    /// Swimming halves the bonus: base 4 with Multiplier 0.5 adds 2 on land and 1 in water. The
    /// result is then clamped at 0.
    /// </summary>
    public override void ModifySpeed(float baseSpeed, ref float speed) {
      if (m_character.IsSwiming()) {
        speed += baseSpeed * Multiplier * 0.5f;
      } else {
        speed += baseSpeed * Multiplier;
      }
      if (speed < 0) {
        speed = 0;
      }
    }

    public override void ModifyJump(Vector3 baseJump, ref Vector3 jump) {
      jump += baseJump * Multiplier;
    }

    /// <summary>
    /// True for another move evolution with an equal or lower Multiplier, so Swift supersedes Agile
    /// and Nimble, and two of the same tier supersede each other.
    /// </summary>
    public override bool SupercedesEvolution(SE_RAEvolution other) { return ((other is SERA_BaseMove) && (Multiplier >= (other as SERA_BaseMove).Multiplier)); }
  } // SERA_BaseMove
} // namespace RampantEvolution

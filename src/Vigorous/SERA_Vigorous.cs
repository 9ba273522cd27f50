/*
 * Gives the largest health bonus (Multiplier 1, double the base health) and replaces the sine
 * pulse with a heartbeat. Each beat is a one-second rest, then a 0.3 second strong beat fading
 * from alpha 0.65, then a 0.4 second weaker beat that rises to 0.25 and falls back.
 */
using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Vigorous : SERA_Hearty {
    float Beat1Timer;
    float Beat1AMin;

    float Beat2Timer;
    float Beat2AMin;
    float Beat2DMin;

    /// <summary>
    /// Starts just above zero so the first beat fires on the first update.
    /// </summary>
    float BeatCooldownTimer = 0.00001f;
    float BeatCooldownTime = 1f;

    float Beat1Time = 0.3f;
    float Beat1AMax = 0.65f;
    float Beat1DMax = 0.07f;
    float Beat1DMin = 0.01f;

    float Beat2Time = 0.4f;
    float Beat2AMax = 0.25f;
    float Beat2DMax = 0.035f;

    public SERA_Vigorous() : base() {
      DisplayName = "Vigorous";

      Multiplier = 1f;

      DefaultMinLevel = 3;
      DefaultEvolutionCost = 3;
      DefaultSelectionWeight = 300;
    }

    protected override void UpdateEffect(float dt) {
      if (BeatCooldownTimer > 0) {
        BeatCooldownTimer -= dt;

        if (BeatCooldownTimer <= 0) {
          // Carries the overshoot into the next phase: with 0.01 s left and dt 0.03, the beat runs
          // 0.3 - 0.02 after the subtraction below.
          Beat1Timer = Beat1Time + (dt + BeatCooldownTimer);
        }
      }

      if (Beat1Timer > 0) {
        Beat1Timer -= dt;

        if (Beat1Timer <= 0) {
          Beat2Timer = Beat2Time + (dt + Beat1Timer);
        } else {
          float t = Beat1Timer / Beat1Time;
          SetDMColor(Mathf.Lerp(Beat1AMin, Beat1AMax, t));
          SetDMDisplacement(Mathf.Lerp(Beat1DMin, Beat1DMax, t));
        }
      }

      if (Beat2Timer > 0) {
        Beat2Timer -= dt;

        if (Beat2Timer <= 0) {
          BeatCooldownTimer = BeatCooldownTime;
          return;
        }

        float t = Beat2Timer / Beat2Time;
        if (t > 0.5f) {
          t = (t - 0.5f) / 0.5f;

          SetDMColor(Mathf.Lerp(Beat2AMax, Beat1AMin, t));
          SetDMDisplacement(Mathf.Lerp(Beat2DMax, Beat1DMin, t));
        } else {
          t /= 0.5f;

          SetDMColor(Mathf.Lerp(Beat2AMin, Beat2AMax, t));
          SetDMDisplacement(Mathf.Lerp(Beat2DMin, Beat2DMax, t));
        }
      }
    }
  } // SERA_Vigorous
} // namespace RampantEvolution

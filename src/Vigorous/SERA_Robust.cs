/*
 * Doubles Hearty's health bonus to Multiplier 0.5 and pulses the overlay twice as fast, using
 * sin(4t) with a period near 1.57 seconds and reaching alpha 0.2 and displacement 0.04.
 */
using System.Linq;

using UnityEngine;
using UnityHelpers;

namespace RampantEvolution {
  public class SERA_Robust : SERA_Hearty {
    public SERA_Robust() : base() {
      DisplayName = "Robust";

      Multiplier = 0.5f;

      DefaultMinLevel = 2;
      DefaultEvolutionCost = 2;
      DefaultSelectionWeight = 200;
    }

    protected override void UpdateEffect(float dt) {
      float alpha = Mathf.Max(Mathf.Sin(EffectTime * 4), 0);
      SetDMColor(0.2f * alpha);
      SetDMDisplacement(0.04f * alpha);
    }
  } // SERA_Robust
} // namespace RampantEvolution

/*
 * Stops the character staggering when blocked and zeroes its stagger damage factor before running
 * the base setup.
 */
using UnityEngine;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;

namespace RampantEvolution {
  public class SERA_Stable : SE_RAEvolution {
    public SERA_Stable() : base(250) {
      DisplayName = "Stable";
      Color = "606060";
    }

    public override void Setup(Character character) {
      character.m_staggerWhenBlocked = false;
      character.m_staggerDamageFactor = 0;
      base.Setup(character);
    }
  } // SERA_Stable
} // namespace RampantEvolution

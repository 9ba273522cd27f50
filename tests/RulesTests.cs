/*
 * Checks how a creature's evolutions are chosen: which are offered for its level, the cost cap and
 * its body, how rolls drop evolutions that overlap, how points and per-creature limits cap the
 * count, and that a weight of zero keeps an evolution out.
 */
using System.Linq;
using RampantEvolution;
using UnityEngine;
using Xunit;

namespace RampantEvolution.Tests;

public class RulesTests : WorldTest
{
    private static string[] Options(string prefab, int level, int maxcost)
    {
        Character c = Respawn($"respawn {prefab} l:{level}").GetComponent<Character>();
        // Respawns a creature at the given level with no evolutions asked for, then sorts the
        // offered names so whole arrays can be compared.
        return RAComponent.GetEvolutionOptions(c, false, maxcost).Select(e => e.name).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void OptionsFollowLevelCostWeightAndBody()
    {
        string[] basic = { "SERA_Festering", "SERA_Frosting", "SERA_Hearty", "SERA_Nimble", "SERA_Smoldering", "SERA_Sparking", "SERA_Stable", "SERA_Stout" };
        Assert.Equal(basic, Options("Skeleton", 1, 1));
        // A wolf isn't a Humanoid, so the five attack bonuses stay out even with 5 points to
        // spend.
        Assert.Equal(new[] { "SERA_Hearty", "SERA_Nimble", "SERA_Stable" }, Options("Wolf", 1, 5));
        // Level 2 adds Agile and Robust.
        Assert.Equal(new[] { "SERA_Agile", "SERA_Hearty", "SERA_Nimble", "SERA_Robust", "SERA_Stable" }, Options("Wolf", 2, 2));

        Set("SERA_Swift", "Minimum Level", 0);
        Set("SERA_Stable", "Maximum Level", 2);
        Set("SERA_Hearty", "Selection Weight", 0);
        // Hearty drops out at weight 0, and Swift joins once its minimum level is 0. Stable stays
        // at its maximum level of 2 but is gone at level 3.
        Assert.Equal(new[] { "SERA_Agile", "SERA_Nimble", "SERA_Robust", "SERA_Stable", "SERA_Swift" }, Options("Wolf", 2, 3));
        Assert.DoesNotContain("SERA_Stable", Options("Wolf", 3, 3));
    }

    [Fact]
    public void SupersededEvolutionsAreCulled()
    {
        // Stout shuts out every other attack bonus, and a Hearty kind every other one.
        Assert.Equal(new[] { "SERA_Hearty", "SERA_Nimble", "SERA_Stable", "SERA_Stout" }, Evolutions(Respawn("respawn Skeleton e:stout -:10")));
        string[] rolled = Evolutions(Respawn("respawn Skeleton -:10"));
        Assert.Single(rolled, n => new[] { "SERA_Stout", "SERA_Smoldering", "SERA_Frosting", "SERA_Sparking", "SERA_Festering" }.Contains(n));
        Assert.Single(Evolutions(Respawn("respawn Wolf -:10")), n => n == "SERA_Hearty");
    }

    [Fact]
    public void PointsAndPerCreatureLimitsBoundTheEvolutions()
    {
        Assert.Equal(2, Evolutions(Respawn("respawn Wolf -:2")).Length);
        Set("Evolution Limits", "Maximum Minor Evolutions per Creature", 2);
        Assert.Equal(2, Evolutions(Respawn("respawn Skeleton -:10")).Length);
        Set("Evolution Limits", "Maximum Evolutions per Creature", 1);
        Assert.Single(Evolutions(Respawn("respawn Skeleton -:10")));
    }

    [Fact]
    public void WeightZeroIsNeverPicked()
    {
        OnlyPick("SERA_Stable", "SERA_Nimble");
        // Picking is random, so the roll is repeated ten times to make a stray pick of a
        // zero-weight evolution likely to show.
        for (int i = 0; i < 10; ++i)
        {
            Assert.Equal(new[] { "SERA_Nimble", "SERA_Stable" }, Evolutions(Respawn("respawn Skeleton -:10")));
        }
    }
}

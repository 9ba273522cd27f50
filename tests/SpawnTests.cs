/*
 * Spawns creatures through the Host helpers, the way the game's spawn rounds, raids and reloads
 * do. The tests check when evolutions are rolled, what limits them, how they are kept in the ZDO's
 * "RA_data" bytes and brought back, how changed settings take effect, and how the hover name shows
 * them. Each test raises the minor chance to 1 itself, since it starts at 0. Setting it back to 0
 * before a recreate means any evolutions seen afterwards come from stored data rather than a new
 * roll.
 */
using System.Collections.Generic;
using System.Linq;
using RampantEvolution;
using UnityEngine;
using Xunit;

namespace RampantEvolution.Tests;

public class SpawnTests : WorldTest
{
    /// <summary>
    /// Sums each evolution's cost to give the total points spent.
    /// </summary>
    private static int Cost(GameObject go) => go.GetComponent<RAComponent>().Evolutions.Sum(e => e.EvolutionCost.Value);

    [Fact]
    public void NormalRoundEvolvesWithinItsPointsAndLimits()
    {
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        // The three levels give nine creatures in all.
        List<GameObject> creatures = Host.SpawnRound(false, 1, 2, 3);

        Assert.Equal(9, creatures.Count);
        foreach (GameObject go in creatures)
        {
            RAComponent rac = go.GetComponent<RAComponent>();
            int level = go.GetComponent<Character>().m_level;
            Assert.NotEmpty(rac.Evolutions);
            Assert.InRange(rac.Evolutions.Count, 1, 4);
            // Spending is capped at the creature's level: a level 3 creature spends between 1 and
            // 3 points.
            Assert.InRange(Cost(go), 1, level);
            Assert.All(rac.Evolutions, e => Assert.InRange(e.MinLevel.Value, 0, level));
            // Attack bonuses only go to creatures that have a Humanoid.
            Assert.All(rac.Evolutions, e => Assert.True(go.GetComponent<Humanoid>() || !(e is SERA_BaseAttackBonuses)));
            // The stored bytes are the evolution IDs, one for each evolution, in any order.
            Assert.Equal(rac.Evolutions.Select(e => e.EvolutionID).OrderBy(i => i),
                go.GetComponent<ZNetView>().GetZDO().GetByteArray("RA_data").OrderBy(i => i));
        }
    }

    [Fact]
    public void NoEvolutionWhenNormalSpawnsAreOffForAnImmunePrefabOrATamedCreature()
    {
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        Set("Activation", "Evolve Normal Spawns", false);
        Assert.All(Host.SpawnRound(false, 1), go => Assert.Empty(go.GetComponent<RAComponent>().Evolutions));

        Set("Activation", "Evolve Normal Spawns", true);
        // The list matches names regardless of spaces and case, so "wolf" shuts out Wolf and only
        // the Skeleton evolves.
        Set("Activation", "Immune to Evolution", "Deathsquito, wolf");
        List<GameObject> creatures = Host.SpawnRound(false, 1);
        Assert.Equal(new[] { "Skeleton" }, creatures.Where(go => go.GetComponent<RAComponent>().Evolutions.Any()).Select(Utils.GetPrefabName));

        // A tamed creature that comes back without evolution data doesn't roll.
        Set("Activation", "Immune to Evolution", "");
        Set("Random Evolution Odds", "Chance for Minor Evolution", 0f);
        // The wolf is rolled with chance 0, so it has no evolution data when it is tamed. It is
        // then recreated with chance 1.
        GameObject wolf = Host.SpawnRound(false, 1).First(go => go.GetComponent<Tameable>());
        wolf.GetComponent<Character>().SetTamed(true);
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        GameObject back = Host.Recreate(new List<GameObject> { wolf }).Single();
        Assert.True(back.GetComponent<Character>().m_tamed);
        Assert.Empty(back.GetComponent<RAComponent>().Evolutions);
    }

    [Fact]
    public void RaidEvolvesThroughThePerBossChanceWithBonusPoints()
    {
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        Set("Random Evolution Odds", "Chance for Raid Evolution", 0f);
        Set("Random Evolution Odds", "Increased Chance for Raid Evolution Per Boss Killed", 1f);
        // Only Stable, at a cost of 4: a level 1 raider with one boss killed has 1 + 1 raid points and 1 + 1 minor points.
        OnlyPick("SERA_Stable");
        Set("SERA_Stable", "Evolution Cost", 4);
        // With no boss killed the raid chance is 0, and a raider has 1 minor point, short of
        // Stable's cost of 4.
        Assert.All(Host.SpawnRound(true, 1), go => Assert.Empty(go.GetComponent<RAComponent>().Evolutions));

        GlobalKey("defeated_eikthyr");
        // One boss raises the raid chance to 1 and gives 2 + 2 = 4 points, exactly Stable's cost.
        Assert.All(Host.SpawnRound(true, 1), go => Assert.Equal(new[] { "SERA_Stable" }, Evolutions(go)));
        // A normal spawn gets only its 2 minor points, so it can't afford Stable.
        Assert.All(Host.SpawnRound(false, 1), go => Assert.Empty(go.GetComponent<RAComponent>().Evolutions));

        // Nor, with raids off, as normal spawns.
        Set("Activation", "Evolve Raid Spawns", false);
        Set("SERA_Stable", "Evolution Cost", 1);
        // Stable now costs 1, so an empty result can only mean raid spawns are kept from evolving
        // altogether.
        Assert.All(Host.SpawnRound(true, 1), go => Assert.Empty(go.GetComponent<RAComponent>().Evolutions));
    }

    [Fact]
    public void BossesKilledCountsTheDefeatedBossKeysOnly()
    {
        Assert.Equal(0, SpawnSystemPatches.BossesKilled);
        GlobalKey("defeated_eikthyr");
        GlobalKey("defeated_queen");
        GlobalKey("defeated_someone");
        GlobalKey("nomap");
        // Only the two boss keys count. "defeated_someone" shows that the match isn't on the
        // prefix, and "nomap" is another kind of key.
        Assert.Equal(2, SpawnSystemPatches.BossesKilled);
    }

    [Fact]
    public void CreatureMadeOutsideARoundRollsButNotOneMadeAsAPlainObject()
    {
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        GameObject prefab = ZNetScene.instance.GetPrefab("Wolf");
        // Instantiating outside a round still rolls evolutions, while SpawnPlainObject makes a
        // creature that doesn't roll.
        Assert.NotEmpty(Evolutions(Host.Made(() => Object.Instantiate(prefab)).Single()));
        Assert.Empty(Evolutions(Host.Made(() => SpawnSystemPatches.SpawnPlainObject(prefab, Vector3.zero, Quaternion.identity)).Single()));

        // One that comes back from a ZDO without evolution data rolls too.
        Set("Random Evolution Odds", "Chance for Minor Evolution", 0f);
        GameObject wolf = Host.Made(() => Object.Instantiate(prefab)).Single();
        Assert.Empty(Evolutions(wolf));
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        // Unlike the tamed wolf in the earlier test, an untamed wolf with no data rolls when it is
        // recreated.
        Assert.NotEmpty(Evolutions(Host.Recreate(new List<GameObject> { wolf }).Single()));
    }

    [Fact]
    public void RecreatedCreatureGetsItsEvolutionsBackOnTheNextFrame()
    {
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        List<GameObject> creatures = Host.SpawnRound(false, 3);
        string[][] before = creatures.Select(Evolutions).ToArray();
        string[] names = creatures.Select(Host.HoverName).ToArray();
        Set("Random Evolution Odds", "Chance for Minor Evolution", 0f);

        List<GameObject> back = Host.Recreate(creatures);
        // Recreated creatures start with no evolutions; the evolutions appear only after a frame
        // runs.
        Assert.All(back, go => Assert.Empty(Evolutions(go)));
        MonoBehaviour.RunFrame(0.02f);

        Assert.Equal(before, back.Select(Evolutions).ToArray());
        Assert.Equal(names, back.Select(Host.HoverName).ToArray());
        Assert.Equal(3, back[0].GetComponent<Character>().m_level);
        // Each evolution's m_character is the character it was restored onto.
        Assert.All(back.SelectMany(go => go.GetComponent<RAComponent>().Evolutions.Select(e => (go, e))),
            p => Assert.Same(p.go.GetComponent<Character>(), p.e.m_character));
    }

    [Fact]
    public void HoverNameStartsWithTheColouredEvolutionsOnce()
    {
        GameObject skeleton = Respawn("respawn Skeleton e:stable:stout");
        // The named evolutions are shown in the reverse of the command's order, each in a colour
        // tag, before the creature's name.
        Assert.Equal("<color=#969696>Stout</color> <color=#606060>Stable</color> $enemy_skeleton", skeleton.GetComponent<Character>().GetHoverName());

        GameObject wolf = Respawn("respawn Wolf e:hearty:nimble");
        Assert.Equal("<color=#FFFFAD>Nimble</color> <color=#FF717C>Hearty</color> $enemy_wolf", wolf.GetComponent<Tameable>().GetHoverName());
        // For a wolf, the evolution names go on the Tameable's hover name and the Character's
        // hover name is left plain.
        Assert.Equal("$enemy_wolf", wolf.GetComponent<Character>().GetHoverName());
    }

    [Fact]
    public void ChangedSettingsReachTheImmuneListAndTheBiomesAllowed()
    {
        Set("Activation", "Immune to Evolution", "Skeleton,Wolf");
        // The changed list takes effect at once and matches "wolf" to Wolf without regard to case.
        Assert.False(Plugin.CanPrefabEvolve("wolf"));
        Assert.True(Plugin.CanPrefabEvolve("Deathsquito"));

        Character wolf = Respawn("respawn Wolf").GetComponent<Character>();
        SE_RAEvolution nimble = Plugin.AllEvolutions.Skip(1).Single(e => e.name == "SERA_Nimble");
        try
        {
            Set("SERA_Nimble", "Biomes Allowed", "Swamp");
            Assert.False(nimble.CanAdd(wolf));
            // The world biome is static, so it is put back in finally for later tests.
            Heightmap.m_worldBiome = Heightmap.Biome.Swamp;
            Assert.True(nimble.CanAdd(wolf));
            Set("SERA_Nimble", "Biomes Allowed", "Meadows, Plains");
            // Neither Meadows nor Plains matches the swamp, while "All" allows any biome.
            Assert.False(nimble.CanAdd(wolf));
            Set("SERA_Nimble", "Biomes Allowed", "All");
            Assert.True(nimble.CanAdd(wolf));
        }
        finally
        {
            Heightmap.m_worldBiome = Heightmap.Biome.Meadows;
        }
    }
}

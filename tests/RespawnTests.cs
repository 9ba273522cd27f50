/*
 * Drives the respawn console command through the terminal. The tests check how the words after the
 * prefab name set the level (l:), named evolutions (e:, matched without regard to case), random
 * points (+: and -:) and taming (t), and how the command fails.
 */
using System;
using System.IO;
using System.Linq;
using RampantEvolution;
using UnityEngine;
using Xunit;

namespace RampantEvolution.Tests;

public class RespawnTests : WorldTest
{
    [Fact]
    public void RespawnMakesTheCreatureWithItsLevelEvolutionsAndTaming()
    {
        // The minor chance is 1, so the empty result below shows that the command itself keeps
        // random rolls off, not the odds.
        Set("Random Evolution Odds", "Chance for Minor Evolution", 1f);
        GameObject go = Respawn("respawn Skeleton l:3 e:STOUT:nimble t");
        Character c = go.GetComponent<Character>();
        Assert.Equal(3, c.m_level);
        Assert.True(c.m_tamed);
        Assert.Equal(new[] { "SERA_Nimble", "SERA_Stout" }, Evolutions(go));
        // The ZDO stores one byte per evolution ID. Stout has ID 1, so Nimble's is 16.
        Assert.Equal(new byte[] { 1, 16 }, go.GetComponent<ZNetView>().GetZDO().GetByteArray("RA_data").OrderBy(b => b));

        // A respawned creature doesn't roll evolutions of its own; a level that isn't a number is skipped.
        Assert.Empty(Evolutions(Respawn("respawn Skeleton l:2")));
        Assert.Equal(1, Respawn("respawn Skeleton l:x e:bulky").GetComponent<Character>().m_level);
    }

    [Fact]
    public void RespawnSpendsRandomPointsOnEitherKind()
    {
        foreach (string points in new[] { "+:3", "-:3" })
        {
            RAComponent rac = Respawn("respawn Wolf " + points).GetComponent<RAComponent>();
            // Neither prefix may spend more than its 3 points, and at least one evolution must be
            // bought.
            Assert.InRange(rac.Evolutions.Sum(e => e.EvolutionCost.Value), 1, 3);
        }
    }

    [Fact]
    public void RespawnedEggGetsQualityAndTaming()
    {
        GameObject egg = Respawn("respawn ChickenEgg l:2 e:bulky +:2 t");
        Assert.True(egg.GetComponent<EggGrow>().m_tamed);
        // On an egg, "l:2" sets the item's quality rather than a creature level.
        Assert.Equal(2, egg.GetComponent<ItemDrop>().m_itemData.m_quality);
        Assert.False(Respawn("respawn ChickenEgg").GetComponent<EggGrow>().m_tamed);
    }

    [Fact]
    public void RespawnFailsWithoutAKnownPrefabAndLogsAnUnknownEvolution()
    {
        foreach (string line in new[] { "respawn", "respawn NoSuchThing" })
        {
            Assert.Empty(Host.Made(() => Host.Terminal.TryRunCommand(line)));
            // Both an empty line and an unknown prefab make nothing and end the chat buffer with
            // the error line, then the usage line.
            Assert.StartsWith("Error executing command", Host.Terminal.m_chatBuffer[^2]);
            Assert.StartsWith("  respawn - [name of creature/egg]", Host.Terminal.m_chatBuffer[^1]);
        }

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured so the log line can be read. It is restored in finally so
        // that a failed assertion doesn't leave later tests writing into this writer.
        Console.SetOut(log);
        try
        {
            GameObject go = Respawn("respawn Skeleton e:nosuch");
            Assert.Empty(Evolutions(go));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Couldn't add evolution SERA_nosuch", log.ToString());
    }

    [Fact]
    public void TabOptionsAreThePrefabsWithABaseAI()
    {
        // Only prefabs with a BaseAI are offered, so the egg is left out even though it can be
        // respawned.
        Assert.Equal(new[] { "Deathsquito", "Skeleton", "Wolf" }, Terminal.commands["respawn"].GetTabOptions().OrderBy(n => n));
    }
}

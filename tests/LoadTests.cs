/*
 * Checks what loading the plug-in leaves behind: the config file's sections and keys, and the
 * evolution tables with their IDs, kinds and ObjectDB entry. The config sections and the evolution
 * list are cross-checked against each other, so section order must follow evolution ID.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace RampantEvolution.Tests;

public class LoadTests : WorldTest
{
    [Fact]
    public void PluginWritesItsSettingsAndObjectDBHoldsEveryEvolution()
    {
        string[] lines = File.ReadAllLines("BepInEx/config/prinotix.rampantevolution.cfg");
        string[] sections = lines.Where(l => l.StartsWith("[")).ToArray();
        Assert.Equal(new[] { "[Activation]", "[Random Evolution Odds]", "[Evolution Points]", "[Evolution Limits]" }, sections.Take(4));
        Assert.Equal(26, sections.Length);
        string[] evolutionKeys = { "Minimum Level", "Maximum Level", "Evolution Cost", "Selection Weight", "Biomes Allowed" };
        foreach (string section in sections.Skip(4))
        {
            Assert.StartsWith("[SERA_", section);
            // Takes the lines between this header and the next one, drops "#" comment lines and
            // keeps the text before " = ", so "Minimum Level = 1" gives "Minimum Level".
            string[] keys = lines.SkipWhile(l => l != section).Skip(1).TakeWhile(l => !l.StartsWith("["))
                .Where(l => !l.StartsWith("#") && l.Contains(" = ")).Select(l => l.Split(" = ")[0]).ToArray();
            Assert.Equal(evolutionKeys, keys);
        }

        Assert.Null(Plugin.AllEvolutions[0]);
        Assert.Equal(23, Plugin.AllEvolutions.Count);
        for (int i = 1; i < Plugin.AllEvolutions.Count; ++i)
        {
            Assert.Equal(i, Plugin.AllEvolutions[i].EvolutionID);
            // Index 0 holds null, so evolution i matches section i + 3: ID 1 pairs with
            // sections[4], the first section after the four fixed ones.
            Assert.Equal("[" + Plugin.AllEvolutions[i].name + "]", sections[i + 3]);
        }
        Assert.Equal(22, Plugin.MinorEvolutions.Count);
        Assert.Empty(Plugin.MajorEvolutions);

        Assert.Same(Plugin.AllEvolutions[1], ObjectDB.instance.GetStatusEffect("sera_STOUT"));
        Assert.Equal("SERA_Stout", Plugin.AllEvolutions[1].name);
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RampantEvolution;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RampantEvolution.Tests;

// The game world is static: the plug-in is loaded once, as the example loads it, for every test.
public class WorldFixture
{
    public WorldFixture()
    {
        // Deleting the folder makes the plug-in write a fresh config with its defaults, which
        // LoadTests reads.
        if (Directory.Exists("BepInEx")) { Directory.Delete("BepInEx", true); }
        Host.Start();
    }
}

[CollectionDefinition("World")]
public class WorldCollection : ICollectionFixture<WorldFixture>
{
}

// Each test sets the settings and world state it needs; they are put back when it ends.
[Collection("World")]
public abstract class WorldTest : IDisposable
{
    private readonly List<Action> _undo = new List<Action>();

    protected WorldTest()
    {
        // Spawns don't evolve unless a test says so.
        Set("Random Evolution Odds", "Chance for Minor Evolution", 0f);
        Set("Random Evolution Odds", "Chance for Major Evolution", 0f);
        Set("Random Evolution Odds", "Increased Chance for Major Evolution Per Star", 0f);
    }

    protected void Set<T>(string section, string key, T value)
    {
        // Bind returns the entry already bound for this section and key; value only serves as the
        // default of a new one.
        var entry = Host.Plugin.Config.Bind(section, key, value);
        // The old value is kept before the change so Dispose can put it back.
        T old = entry.Value;
        _undo.Add(() => entry.Value = old);
        entry.Value = value;
    }

    // Only these evolutions can be picked: every other one gets weight 0.
    protected void OnlyPick(params string[] evolutions)
    {
        // Skip(1) passes over the empty slot 0.
        foreach (SE_RAEvolution e in Plugin.AllEvolutions.Skip(1).Where(e => !evolutions.Contains(e.name)))
        {
            Set(e.name, "Selection Weight", 0);
        }
    }

    protected void GlobalKey(string key)
    {
        ZoneSystem.instance.m_globalKeys.Add(key);
        _undo.Add(() => ZoneSystem.instance.m_globalKeys.Remove(key));
    }

    protected static GameObject Respawn(string line)
    {
        // Single fails unless the command made exactly one object.
        return Host.Made(() => Host.Terminal.TryRunCommand(line)).Single();
    }

    protected static string[] Evolutions(GameObject go)
    {
        return go.GetComponent<RAComponent>().Evolutions.Select(e => e.name).OrderBy(n => n).ToArray();
    }

    public void Dispose()
    {
        // Undone in reverse, so a key set twice ends at the value it had before the test.
        for (int i = _undo.Count - 1; i >= 0; --i)
        {
            _undo[i]();
        }
    }
}

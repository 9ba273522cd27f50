// Plays the host: loads the plug-in, sets the global keys given as arguments (such as defeated_eikthyr),
// runs a normal and a raid spawn round, re-creates the creatures from their ZDOs, then runs each line of
// standard input as a console command. Settings come from BepInEx/config/prinotix.rampantevolution.cfg.
using System;
using System.Collections.Generic;
using UnityEngine;

Host.Start();
foreach (string key in args)
{
    ZoneSystem.instance.m_globalKeys.Add(key);
}

List<GameObject> creatures = Host.SpawnRound(false, 1, 2, 3);
Print("Normal spawn round:", creatures);
List<GameObject> raiders = Host.SpawnRound(true, 1, 2, 3);
Print("Raid spawn round:", raiders);
creatures.AddRange(raiders);
creatures = Host.Recreate(creatures);
MonoBehaviour.RunFrame(0.02f);
Print("Re-created from their ZDOs:", creatures);

string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    int said = Host.Terminal.m_chatBuffer.Count;
    List<GameObject> made = Host.Made(() => Host.Terminal.TryRunCommand(line));
    Host.Terminal.m_chatBuffer.GetRange(said, Host.Terminal.m_chatBuffer.Count - said).ForEach(Console.WriteLine);
    Print("", made);
}

static void Print(string title, List<GameObject> objects)
{
    if (title.Length > 0)
    {
        Console.WriteLine(title);
    }
    foreach (GameObject go in objects)
    {
        Console.WriteLine("  " + Host.Describe(go));
    }
}

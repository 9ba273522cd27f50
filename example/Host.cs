// The host's part, played by hand since BepInEx and Valheim can't run here: the chainloader loads the
// plug-in, then the game wakes its world (a client, not a dedicated server) around a local player.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using RampantEvolution;
using UnityEngine;

public static class Host
{
    public static Plugin Plugin;
    public static Terminal Terminal;
    public static SpawnSystem SpawnSystem;

    public static void Start()
    {
        BepInPlugin info = typeof(Plugin).GetCustomAttribute<BepInPlugin>();
        Console.WriteLine($"[Info   :   BepInEx] Loading [{info.Name} {info.Version}]");
        Plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();

        new GameObject("_ZNet").AddComponent<ZNet>();
        new GameObject("_ZNetScene").AddComponent<ZNetScene>();
        new GameObject("_ObjectDB").AddComponent<ObjectDB>();
        new GameObject("_ZoneSystem").AddComponent<ZoneSystem>();
        Terminal = new GameObject("_Console").AddComponent<Terminal>();
        GameObject player = new GameObject("Player");
        player.AddComponent<ZNetView>();
        Player.m_localPlayer = player.AddComponent<Player>();
        SpawnSystem = new GameObject("_SpawnSystem").AddComponent<SpawnSystem>();
    }

    // The objects that the action brings into the world.
    public static List<GameObject> Made(Action action)
    {
        List<ZNetView> before = ZNetScene.instance.m_instances.Values.ToList();
        action();
        return ZNetScene.instance.m_instances.Values.Except(before).Select(v => v.gameObject).ToList();
    }

    // A spawn round of the creature prefabs (those with a BaseAI), each at the levels given.
    public static List<GameObject> SpawnRound(bool eventSpawners, params int[] levels)
    {
        List<SpawnSystem.SpawnData> spawners = new List<SpawnSystem.SpawnData>();
        foreach (GameObject prefab in ZNetScene.instance.m_namedPrefabs.Values.Where(p => p.GetComponent<BaseAI>()))
        {
            spawners.AddRange(levels.Select(l => new SpawnSystem.SpawnData { m_prefab = prefab, m_minLevel = l, m_maxLevel = l }));
        }
        return Made(() => SpawnSystem.UpdateSpawnList(spawners, DateTime.Now, eventSpawners));
    }

    // Unloads each object and makes it anew from its ZDO, as the game does when its zone comes back.
    public static List<GameObject> Recreate(List<GameObject> objects)
    {
        List<GameObject> made = new List<GameObject>();
        foreach (GameObject go in objects)
        {
            ZDO zdo = go.GetComponent<ZNetView>().GetZDO();
            UnityEngine.Object.Destroy(go);
            made.Add(ZNetScene.instance.CreateObject(zdo));
        }
        return made;
    }

    // The name the game's HUD shows: through Tameable where the creature has one.
    public static string HoverName(GameObject go)
    {
        Tameable tameable = go.GetComponent<Tameable>();
        return tameable ? tameable.GetHoverName() : go.GetComponent<Character>().GetHoverName();
    }

    // A 10-slash hit by the creature, after its status effects modify it.
    public static HitData Hit(Character c)
    {
        HitData hit = new HitData();
        hit.m_damage.m_slash = 10;
        c.GetSEMan().ModifyAttack(Skills.SkillType.None, ref hit);
        return hit;
    }

    public static string Describe(GameObject go)
    {
        string prefab = Utils.GetPrefabName(go);
        EggGrow egg = go.GetComponent<EggGrow>();
        if (egg)
        {
            return $"{prefab}  quality {go.GetComponent<ItemDrop>().m_itemData.m_quality}  tamed {egg.m_tamed}";
        }
        Character c = go.GetComponent<Character>();
        float speed = 1;
        c.GetSEMan().ModifySpeed(1, ref speed);
        Vector3 jump = Vector3.up;
        c.GetSEMan().ModifyJump(Vector3.up, ref jump);
        return $"{prefab}  level {c.m_level}  health {c.GetHealth():0.##}/{c.GetMaxHealth():0.##}  speed {speed:0.###}  jump {jump.y:0.###}  hit {Hit(c).GetTotalDamage()}  {HoverName(go)}";
    }
}

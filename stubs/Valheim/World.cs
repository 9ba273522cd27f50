// Stand-in for Valheim's world (ZoneSystem, Heightmap, SpawnSystem, Utils): the game can't run here. The
// stand-in world is one biome everywhere, Meadows unless the host sets another; a spawn round instantiates
// each SpawnData's prefab and then sets its level, as the game does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZoneSystem : MonoBehaviour
{
    public static ZoneSystem instance;
    public HashSet<string> m_globalKeys = new HashSet<string>();

    public void Awake()
    {
        instance = this;
    }
}

public class Heightmap : MonoBehaviour
{
    [Flags]
    public enum Biome
    {
        None = 0,
        Meadows = 1,
        Swamp = 2,
        Mountain = 4,
        BlackForest = 8,
        Plains = 16,
        AshLands = 32,
        DeepNorth = 64,
        Ocean = 256,
        Mistlands = 512
    }

    // The stand-in world's one biome.
    public static Biome m_worldBiome = Biome.Meadows;

    public static Biome FindBiome(Vector3 point)
    {
        return m_worldBiome;
    }
}

public class SpawnSystem : MonoBehaviour
{
    public class SpawnData
    {
        public GameObject m_prefab;
        public int m_minLevel = 1;
        public int m_maxLevel = 1;
    }

    public void UpdateSpawnList(List<SpawnData> spawners, DateTime currentTime, bool eventSpawners)
    {
        foreach (SpawnData spawner in spawners)
        {
            GameObject go = Instantiate(spawner.m_prefab, transform.position, Quaternion.identity);
            int level = UnityEngine.Random.Range(spawner.m_minLevel, spawner.m_maxLevel + 1);
            if (level > 1)
            {
                go.GetComponent<Character>()?.SetLevel(level);
            }
        }
    }
}

public static class Utils
{
    // The name of the prefab an object was made from: its name without "(Clone)".
    public static string GetPrefabName(GameObject gameObject)
    {
        int clone = gameObject.name.IndexOf("(Clone)");
        return clone < 0 ? gameObject.name : gameObject.name.Substring(0, clone);
    }
}

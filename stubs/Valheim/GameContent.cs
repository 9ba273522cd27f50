// Stand-in for Valheim's game content: blank placeholder prefabs, with only the children, bones, default
// items and effect lists that the mod's code looks up, and three creatures (a humanoid, a four-legged tameable
// one and a flying one) whose bones carry the names the mod attaches its effects to. The prefabs sit under an
// inactive holder, so, like the game's assets, they never wake; their copies do.
using System.Collections.Generic;
using UnityEngine;

public static class GameContent
{
    private static GameObject s_holder;
    private static readonly List<GameObject> s_prefabs = new List<GameObject>();
    private static readonly List<GameObject> s_items = new List<GameObject>();

    // The prefabs ZNetScene holds.
    public static List<GameObject> Prefabs()
    {
        Build();
        return s_prefabs;
    }

    // The item prefabs ObjectDB holds.
    public static List<GameObject> Items()
    {
        Build();
        return s_items;
    }

    private static void Build()
    {
        if (s_holder) { return; }
        s_holder = new GameObject("GameContent");
        s_holder.SetActive(false);

        // Copied effects here are bare ParticleSystems, unlike the game's, which carry configured
        // emission and shape.
        Creature<Humanoid>("Skeleton", "$enemy_skeleton", 40, "Helmet_attach", "_skeleton_base", "LeftHand_Attach", "RightHand_Attach", "LeftFoot", "RightFoot");
        Creature<Character>("Wolf", "$enemy_wolf", 80, "Head", "Spine2", "L Hand", "R Hand", "L Foot", "R Foot").AddComponent<Tameable>();
        Creature<Character>("Deathsquito", "$enemy_deathsquito", 20, "Head", "Bone.005");

        GameObject stomp = Child(s_holder, "Eikthyr_stomp_effect");
        Effect(stomp, "lightning").GetComponent<ParticleSystem>().emission.burstCount = 1;
        GameObject[] eikthyrItems = { Item("Eikthyr_attack0"), Item("Eikthyr_attack1"), Item("Eikthyr_attack2") };
        Shared(eikthyrItems[1]).m_hitEffect = Effects(Effect(s_holder, "Eikthyr_hit_effect"));
        Shared(eikthyrItems[2]).m_triggerEffect = Effects(stomp);
        Prefab("Eikthyr").AddComponent<Humanoid>().m_defaultItems = eikthyrItems;

        GameObject trail = Child(s_holder, "Dragon_trail_effect");
        Effect(trail, "clouds");
        GameObject[] dragonItems = new GameObject[6];
        for (int i = 0; i < dragonItems.Length; ++i) { dragonItems[i] = Item("Dragon_attack" + i); }
        Shared(dragonItems[5]).m_trailStartEffect = Effects(trail);
        Prefab("Dragon").AddComponent<Humanoid>().m_defaultItems = dragonItems;

        AddEffects(Prefab("Bonemass"), "wetsplsh", "flies");
        AddEffects(Prefab("Player_tombstone"), "Particle System");
        AddEffects(Prefab("bow_projectile_frost"), "sparcs_world");
        AddEffects(Prefab("bow_projectile_fire"), "flames_local", "flames");
        AddEffects(Prefab("bow_projectile_poison"), "poisoncloud");
        AddEffects(Prefab("bow_projectile_carapace"), "sparcs_world");
        AddEffects(Prefab("hatchling_cold_projectile"), "flames", "sparcs_world");

        GameObject egg = Prefab("ChickenEgg");
        egg.AddComponent<ItemDrop>();
        egg.AddComponent<EggGrow>();

        GameObject torch = Item("Torch");
        AddEffects(Child(torch, "flame"), "flames", "flames_local");
        s_items.Add(torch);
    }

    private static GameObject Creature<T>(string name, string enemyName, float health, params string[] bones) where T : Character
    {
        GameObject go = Prefab(name);
        T character = go.AddComponent<T>();
        character.m_name = enemyName;
        character.m_health = health;
        // Every creature gets the same stagger factor here, whatever the game sets per creature.
        character.m_staggerDamageFactor = 0.5f;
        go.AddComponent<BaseAI>();
        GameObject visual = Child(go, "Visual");
        Child(visual, "body").AddComponent<SkinnedMeshRenderer>();
        GameObject armature = Child(visual, "Armature");
        foreach (string bone in bones) { Child(armature, bone); }
        return go;
    }

    private static GameObject Prefab(string name)
    {
        GameObject go = Child(s_holder, name);
        go.AddComponent<ZNetView>();
        s_prefabs.Add(go);
        return go;
    }

    private static GameObject Item(string name)
    {
        GameObject go = Child(s_holder, name);
        go.AddComponent<ItemDrop>();
        return go;
    }

    private static ItemDrop.ItemData.SharedData Shared(GameObject item)
    {
        return item.GetComponent<ItemDrop>().m_itemData.m_shared;
    }

    private static EffectList Effects(GameObject prefab)
    {
        return new EffectList { m_effectPrefabs = new[] { new EffectList.EffectData { m_prefab = prefab } } };
    }

    private static void AddEffects(GameObject parent, params string[] names)
    {
        foreach (string name in names) { Effect(parent, name); }
    }

    // A particle effect: a ParticleSystem drawn by a ParticleSystemRenderer.
    private static GameObject Effect(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleSystemRenderer>();
        return go;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}

// Stand-in for Valheim's item and status effect types (ObjectDB, StatusEffect, SEMan, ItemDrop, EggGrow,
// EffectList, HitData, Skills): the game can't run here. ObjectDB holds the status effects and item prefabs;
// SEMan adds an effect by name or by object, sets up and keeps a copy of it, and hands attacks, speed, jump
// and each frame to the effects it keeps.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;
    public List<StatusEffect> m_StatusEffects = new List<StatusEffect>();
    public List<GameObject> m_items = new List<GameObject>();

    public void Awake()
    {
        instance = this;
        m_items = GameContent.Items();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public StatusEffect GetStatusEffect(string name)
    {
        return m_StatusEffects.Find(se => se.name == name);
    }

    public GameObject GetItemPrefab(string name)
    {
        return m_items.Find(item => item.name == name);
    }
}

public class StatusEffect : ScriptableObject
{
    public Character m_character;

    public virtual void Setup(Character character)
    {
        m_character = character;
    }

    public virtual bool CanAdd(Character character)
    {
        return true;
    }

    /// <summary>
    /// A fixed false in this stub, so no effect ever runs out; in the game an effect with a time to
    /// live is done once that time has passed.
    /// </summary>
    public virtual bool IsDone()
    {
        return false;
    }

    public virtual void UpdateStatusEffect(float dt)
    {
    }

    public virtual void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
    {
    }

    public virtual void ModifySpeed(float baseSpeed, ref float speed)
    {
    }

    public virtual void ModifyJump(Vector3 baseJump, ref Vector3 jump)
    {
    }

    public StatusEffect Clone()
    {
        return (StatusEffect)MemberwiseClone();
    }
}

public class SEMan
{
    private readonly Character m_character;
    private readonly List<StatusEffect> m_statusEffects = new List<StatusEffect>();

    public SEMan(Character character)
    {
        m_character = character;
    }

    public StatusEffect AddStatusEffect(string name)
    {
        StatusEffect se = ObjectDB.instance.GetStatusEffect(name);
        return se ? AddStatusEffect(se) : null;
    }

    // An effect that is already there is kept as it is; one that can't be added gives null.
    public StatusEffect AddStatusEffect(StatusEffect statusEffect)
    {
        StatusEffect existing = m_statusEffects.Find(se => se.name == statusEffect.name);
        if (existing) { return existing; }
        if (!statusEffect.CanAdd(m_character)) { return null; }
        StatusEffect copy = statusEffect.Clone();
        m_statusEffects.Add(copy);
        copy.Setup(m_character);
        return copy;
    }

    /// <summary>
    /// This stub only updates the effects; the game's SEMan also removes effects that report they
    /// are done, so here every added effect stays on the character for good.
    /// </summary>
    public void Update(float dt)
    {
        foreach (StatusEffect se in m_statusEffects.ToArray())
        {
            se.UpdateStatusEffect(dt);
        }
    }

    public void ModifyAttack(Skills.SkillType skill, ref HitData hitData)
    {
        foreach (StatusEffect se in m_statusEffects)
        {
            se.ModifyAttack(skill, ref hitData);
        }
    }

    public void ModifySpeed(float baseSpeed, ref float speed)
    {
        foreach (StatusEffect se in m_statusEffects)
        {
            se.ModifySpeed(baseSpeed, ref speed);
        }
    }

    public void ModifyJump(Vector3 baseJump, ref Vector3 jump)
    {
        foreach (StatusEffect se in m_statusEffects)
        {
            se.ModifyJump(baseJump, ref jump);
        }
    }
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public void SetQuality(int quality)
    {
        m_itemData.m_quality = quality;
    }

    // Each copy of an item carries its own item data.
    internal override Component Copy()
    {
        ItemDrop copy = (ItemDrop)base.Copy();
        copy.m_itemData = (ItemData)m_itemData.MemberwiseCopy();
        return copy;
    }

    public class ItemData
    {
        public int m_quality = 1;
        public SharedData m_shared = new SharedData();

        internal object MemberwiseCopy() => MemberwiseClone();

        public class SharedData
        {
            public EffectList m_hitEffect = new EffectList();
            public EffectList m_triggerEffect = new EffectList();
            public EffectList m_trailStartEffect = new EffectList();
        }
    }
}

public class EffectList
{
    public EffectData[] m_effectPrefabs = new EffectData[0];

    public class EffectData
    {
        public GameObject m_prefab;
    }
}

public class EggGrow : MonoBehaviour
{
    public bool m_tamed;
}

public class HitData
{
    public DamageTypes m_damage;

    public float GetTotalDamage()
    {
        return m_damage.GetTotalDamage();
    }

    public struct DamageTypes
    {
        public float m_blunt;
        public float m_slash;
        public float m_pierce;
        public float m_fire;
        public float m_frost;
        public float m_lightning;
        public float m_poison;

        public float GetTotalDamage()
        {
            return m_blunt + m_slash + m_pierce + m_fire + m_frost + m_lightning + m_poison;
        }
    }
}

public class Skills
{
    public enum SkillType { None }
}

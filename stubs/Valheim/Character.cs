// Stand-in for Valheim's creatures (Character, Humanoid, Player, BaseAI, Tameable, Fish): the game can't
// run here. A creature wakes from its ZNetView's ZDO (level, tamed), keeps its status effects in a SEMan
// that runs each frame, and has no movement, combat or animation.
using System.Runtime.CompilerServices;
using UnityEngine;

public class Character : MonoBehaviour
{
    public string m_name = "";
    public float m_health = 10;
    public bool m_staggerWhenBlocked = true;
    public float m_staggerDamageFactor;
    public int m_level = 1;
    public bool m_tamed;
    public bool m_swimming;
    protected ZNetView m_nview;
    private SEMan m_seman;
    private float m_maxHealth;
    private float m_currentHealth;

    public void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        m_seman = new SEMan(this);
        m_level = m_nview.GetZDO().GetInt("level", 1);
        m_tamed = m_nview.GetZDO().GetBool("tamed", m_tamed);
        m_maxHealth = m_currentHealth = m_health;
    }

    private void Update()
    {
        m_seman.Update(Time.deltaTime);
    }

    public SEMan GetSEMan()
    {
        return m_seman;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverName()
    {
        // Returns m_name unchanged, whereas Valheim runs it through Localization first.
        return m_name;
    }

    public virtual bool IsPlayer()
    {
        return false;
    }

    public bool IsSwiming()
    {
        return m_swimming;
    }

    public void SetLevel(int level)
    {
        m_level = level;
        m_nview.GetZDO().Set("level", level);
    }

    public void SetTamed(bool tamed)
    {
        m_tamed = tamed;
        m_nview.GetZDO().Set("tamed", tamed);
    }

    public float GetMaxHealth()
    {
        return m_maxHealth;
    }

    public void SetMaxHealth(float health)
    {
        // Only the field changes here, whereas Valheim also stores the value in the creature's
        // ZDO.
        m_maxHealth = health;
    }

    public float GetHealth()
    {
        return m_currentHealth;
    }

    public void SetHealth(float health)
    {
        m_currentHealth = health;
    }
}

public class Humanoid : Character
{
    public GameObject[] m_defaultItems = new GameObject[0];
}

public class Player : Humanoid
{
    public static Player m_localPlayer;

    public override bool IsPlayer()
    {
        return true;
    }
}

public class BaseAI : MonoBehaviour
{
    public ZNetView m_nview;

    public void Awake()
    {
        m_nview = GetComponent<ZNetView>();
    }
}

public class Tameable : MonoBehaviour
{
    private Character m_character;

    private void Awake()
    {
        m_character = GetComponent<Character>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHoverName()
    {
        return m_character.GetHoverName();
    }
}

public class Fish : MonoBehaviour
{
}

// Stand-in for Valheim's network layer (ZNet, ZNetView, ZDO, ZNetScene): there is one peer, this one, so
// every ZDO is owned here. A ZNetView takes the ZDO it is re-created from, else a new one; ZNetScene holds
// the game's prefabs (the placeholders of GameContent) and re-creates an object from its ZDO.
using System.Collections.Generic;
using UnityEngine;

public class ZNet : MonoBehaviour
{
    public static ZNet instance;
    public bool m_isDedicated;

    public void Awake()
    {
        instance = this;
    }

    public bool IsDedicated()
    {
        return m_isDedicated;
    }
}

public class ZDO
{
    public readonly string m_prefab;
    private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

    public ZDO(string prefab)
    {
        m_prefab = prefab;
    }

    public void Set(string name, int value) => m_values[name] = value;
    public void Set(string name, bool value) => m_values[name] = value;
    public void Set(string name, byte[] value) => m_values[name] = value;

    public int GetInt(string name, int defaultValue = 0) => m_values.TryGetValue(name, out object v) ? (int)v : defaultValue;
    public bool GetBool(string name, bool defaultValue = false) => m_values.TryGetValue(name, out object v) ? (bool)v : defaultValue;
    public byte[] GetByteArray(string name) => m_values.TryGetValue(name, out object v) ? (byte[])v : null;
}

public class ZNetView : MonoBehaviour
{
    // Set by ZNetScene while it re-creates an object from a ZDO.
    public static ZDO m_initZDO;
    private ZDO m_zdo;

    private void Awake()
    {
        m_zdo = m_initZDO ?? new ZDO(Utils.GetPrefabName(gameObject));
        m_initZDO = null;
        ZNetScene.instance.m_instances[m_zdo] = this;
    }

    private void OnDestroy()
    {
        ZNetScene.instance.m_instances.Remove(m_zdo);
    }

    public ZDO GetZDO()
    {
        return m_zdo;
    }

    public bool IsOwner()
    {
        return m_zdo != null;
    }
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;
    public Dictionary<string, GameObject> m_namedPrefabs = new Dictionary<string, GameObject>();
    public Dictionary<ZDO, ZNetView> m_instances = new Dictionary<ZDO, ZNetView>();

    public void Awake()
    {
        instance = this;
        foreach (GameObject prefab in GameContent.Prefabs())
        {
            m_namedPrefabs[prefab.name] = prefab;
        }
    }

    public GameObject GetPrefab(string name)
    {
        return m_namedPrefabs.TryGetValue(name, out GameObject prefab) ? prefab : null;
    }

    public GameObject CreateObject(ZDO zdo)
    {
        ZNetView.m_initZDO = zdo;
        return Instantiate(GetPrefab(zdo.m_prefab), Vector3.zero, Quaternion.identity);
    }
}

// Stand-in for the game's network objects: ZNetView, ZDO, ZDOMan and ZNetScene. One peer runs here,
// so an RPC runs at once on the view it is sent to. This peer owns every object but one whose saved
// ZDO names another owner.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZNetView : MonoBehaviour
{
    public const long Everybody = 0L;

    /// <summary>The saved ZDO that the next ZNetView to wake takes, as when the game loads a piece.</summary>
    public static ZDO m_initZDO;

    public const long LocalPeerID = 1L;

    private readonly Dictionary<string, Action<long, object[]>> m_functions = new Dictionary<string, Action<long, object[]>>();
    private ZDO m_zdo;

    private void Awake()
    {
        m_zdo = m_initZDO ?? new ZDO();
        m_initZDO = null;
    }

    public void Register<T>(string name, Action<long, T> f) => m_functions[name] = (sender, args) => f(sender, (T)args[0]);

    public void Register(string name, Action<long> f) => m_functions[name] = (sender, args) => f(sender);

    public void InvokeRPC(long targetPeerID, string method, params object[] parameters)
    {
        if (m_functions.TryGetValue(method, out var function))
            function(LocalPeerID, parameters);
    }

    public ZDO GetZDO() => m_zdo;

    public bool IsValid() => m_zdo != null;

    public bool IsOwner() => IsValid() && m_zdo.m_owner == LocalPeerID;
}

/// <summary>An object's saved data.</summary>
public class ZDO
{
    public int m_prefab;
    public long m_owner = ZNetView.LocalPeerID;
    private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

    public bool GetBool(string name, bool defaultValue) => m_bools.TryGetValue(name, out var value) ? value : defaultValue;

    public void Set(string name, bool value) => m_bools[name] = value;

    public int GetPrefab() => m_prefab;
}

public class ZDOMan
{
    public static ZDOMan instance;

    public List<ZDO>[] m_objectsBySector = new List<ZDO>[0];
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;

    public List<GameObject> m_prefabs = new List<GameObject>();

    private void Awake()
    {
        instance = this;
    }

    public GameObject GetPrefab(string name) => m_prefabs.Find(prefab => prefab != null && prefab.name == name);
}

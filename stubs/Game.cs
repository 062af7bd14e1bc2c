// Plain stand-in for the game's own classes: only the members that src/ calls, plus the
// fields that the start and the tests set to build a world. Its methods do no game logic.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Heightmap
{
    public enum Biome
    {
        Meadows = 1,
        Swamp = 2,
        Mountain = 4,
        BlackForest = 8,
    }
}

public class HitData
{
    public Vector3 m_point;
}

public class ItemDrop
{
    public class ItemData
    {
        public GameObject m_dropPrefab;
    }
}

public class Player
{
    /// <summary>The players in the world.</summary>
    public static readonly List<Player> s_players = new List<Player>();

    public Vector3 m_position;
    public Heightmap.Biome m_biome;
    public ItemDrop.ItemData m_weapon;

    /// <summary>The nearest player within maxRange of point, or null.</summary>
    public static Player GetClosestPlayer(Vector3 point, float maxRange)
    {
        Player closest = null;
        float best = maxRange;
        foreach (Player player in s_players)
        {
            float distance = (player.m_position - point).magnitude;
            if (distance <= best)
            {
                closest = player;
                best = distance;
            }
        }
        return closest;
    }

    public Heightmap.Biome GetCurrentBiome() => m_biome;

    [Obsolete("Gives only the item in the right hand.")]
    public ItemDrop.ItemData GetCurrentWeapon() => m_weapon;
}

public class ObjectDB
{
    public static ObjectDB instance = new ObjectDB();

    /// <summary>The item prefabs that the world registers.</summary>
    public List<GameObject> m_items = new List<GameObject>();

    /// <summary>The registered prefab of that name, or null.</summary>
    public GameObject GetItemPrefab(string name) => m_items.Find(item => item.name == name);
}

public class MineRock5
{
    private readonly HashSet<int> m_brokenAreas = new HashSet<int>();

    /// <summary>True the first time an area is struck; false once it is broken.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool DamageArea(int hitAreaIndex, HitData hit) => m_brokenAreas.Add(hitAreaIndex);
}

public class Attack
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SpawnOnHitTerrain(Vector3 hitPoint, GameObject prefab)
    {
    }
}

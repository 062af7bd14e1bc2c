// Plays the host's part: loads the plug-in as the loader does, builds a world with one player,
// strikes a rock or the ground as that player would, then prints what the scene holds.
// Usage: dotnet run --project example -- <biome> <held item|none> <hits> [terrain]
using System;
using System.Linq;
using RockyOreMod;
using UnityEngine;

if (args.Length < 3)
{
    Console.WriteLine("usage: <biome> <held item|none> <hits> [terrain]");
    return 1;
}
var biome = Enum.Parse<Heightmap.Biome>(args[0], true);
int hits = int.Parse(args[2]);
bool terrain = args.Length > 3 && args[3] == "terrain";

// The loader: reads BepInEx/config/example.rockyoremode.cfg in the working folder, then patches.
new GameObject("BepInEx_Manager").AddComponent<Mod>();

// The world: the item prefabs that the mod drops, and one player.
foreach (string item in new[] { "TinOre", "CopperOre", "SilverOre", "Coal", "IronScrap", "Obsidian", "Flint" })
    ObjectDB.instance.m_items.Add(new GameObject(item));
var player = new Player
{
    m_biome = biome,
    m_weapon = args[1] == "none" ? null : new ItemDrop.ItemData { m_dropPrefab = new GameObject(args[1]) },
};
Player.s_players.Add(player);

var rock = new MineRock5();
var attack = new Attack();
for (int i = 0; i < hits; i++)
{
    if (terrain) attack.SpawnOnHitTerrain(player.m_position, new GameObject("digg"));
    else rock.DamageArea(i, new HitData { m_point = player.m_position });
}

Console.WriteLine($"{hits} hits dropped:");
foreach (var group in UnityEngine.Object.Scene.GroupBy(o => o.name).OrderBy(g => g.Key))
    Console.WriteLine($"  {group.Key}: {group.Count()}");
return 0;

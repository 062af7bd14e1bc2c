/*
 * Builds the shared world every test uses. On first use, its static constructor writes a config
 * file that sets only the coal chance, loads the plug-in as the host would while capturing console
 * output, and registers one item prefab per material so drops can be found by name. Tests then
 * call Reset to restore known entry values and clear the scene and player list, use AddPlayer and
 * HitAt to strike at a player, and read the result with Dropped. Because all of this is static and
 * shared, test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using RockyOreMod;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Loads the plug-in once per run, as the host does, and strikes as a player.</summary>
    static class World
    {
        internal const string ConfigPath = "BepInEx/config/example.rockyoremode.cfg";
        internal static readonly string LoadLog;
        internal static readonly uint CoalChanceAtLoad;

        static World()
        {
            Directory.CreateDirectory("BepInEx/config");
            // Written before loading so that Bind finds Chance = 42 under CoalDrop; every other
            // entry takes its default, and each Save writes all bound entries back.
            File.WriteAllText(ConfigPath, "[CoalDrop]\nChance = 42\n");
            var log = new StringWriter();
            TextWriter console = Console.Out;
            // Output is redirected only around the load, so the plug-in's LogInfo lines end up in
            // LoadLog. The real console is restored straight after.
            Console.SetOut(log);
            new GameObject("BepInEx_Manager").AddComponent<Mod>();
            Console.SetOut(console);
            LoadLog = log.ToString();
            // Read here, before any Reset sets every chance to 100.
            CoalChanceAtLoad = Mod.coalChance.Value;
            // ObjectDB starts empty, and GetItemPrefab gives null for any name not registered
            // here.
            foreach (var material in Materials) ObjectDB.instance.m_items.Add(new GameObject(material.Name));
        }

        /// <summary>Each material's prefab name and entries, in ProcessRock's order.</summary>
        internal static (string Name, ConfigEntry<bool> Enabled, ConfigEntry<uint> Chance, ConfigEntry<uint> MaxAmount)[] Materials => new[]
        {
            ("SilverOre", Mod.silverDropEnabled, Mod.silverChance, Mod.silverMaxAmount),
            ("Obsidian", Mod.obsidianDropEnabled, Mod.obsidianChance, Mod.obsidianMaxAmount),
            ("IronScrap", Mod.ironDropEnabled, Mod.ironChance, Mod.ironMaxAmount),
            ("CopperOre", Mod.copperDropEnabled, Mod.copperChance, Mod.copperMaxAmount),
            ("TinOre", Mod.tinDropEnabled, Mod.tinChance, Mod.tinMaxAmount),
            ("Flint", Mod.flintDropEnabled, Mod.flintChance, Mod.flintMaxAmount),
            ("Coal", Mod.coalDropEnabled, Mod.coalChance, Mod.coalMaxAmount),
        };

        /// <summary>Every material enabled, always dropping one item; the three switches off.</summary>
        internal static void Reset()
        {
            foreach (var material in Materials)
            {
                material.Enabled.Value = true;
                material.Chance.Value = 100;
                material.MaxAmount.Value = 1;
            }
            Mod.dropOneType.Value = Mod.dropFromTerrain.Value = Mod.dropEverywhere.Value = false;
            UnityEngine.Object.Scene.Clear();
            Player.s_players.Clear();
        }

        /// <summary>Puts one player in the biome, holding an item whose drop prefab has that name.</summary>
        internal static Player AddPlayer(Heightmap.Biome biome, string held)
        {
            // Always placed at (5, 0, 5); HitAt strikes at that same point.
            var player = new Player
            {
                m_position = new Vector3(5, 0, 5),
                m_biome = biome,
                m_weapon = new ItemDrop.ItemData { m_dropPrefab = new GameObject(held) },
            };
            Player.s_players.Add(player);
            return player;
        }

        internal static HitData HitAt(Player player) => new HitData { m_point = player.m_position };

        /// <summary>The names of what the scene holds, sorted.</summary>
        internal static List<string> Dropped() => UnityEngine.Object.Scene.Select(o => o.name).OrderBy(n => n).ToList();
    }
}

using System.IO;
using System.Linq;
using RockyOreMod;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ModTests
    {
        const string Everything = "Coal CopperOre Flint IronScrap Obsidian SilverOre TinOre";

        /// <summary>
        /// Returns the dropped names, sorted and space-joined, or an empty string when nothing
        /// dropped. The player is removed after the hit, so the next call starts with no player in
        /// the world.
        /// </summary>
        static string Strike(Heightmap.Biome biome, string held)
        {
            UnityEngine.Object.Scene.Clear();
            // The hit point is the player's own position, so the player is at distance zero from
            // it.
            new MineRock5().DamageArea(0, World.HitAt(World.AddPlayer(biome, held)));
            Player.s_players.Clear();
            return string.Join(" ", World.Dropped());
        }

        [Fact]
        public void LoadBindsEveryEntryFromTheUsersFile()
        {
            // Reading World here runs its static constructor if no other test has, and that
            // constructor is where the plug-in is loaded and its log captured.
            Assert.Contains("loaded.", World.LoadLog);
            // 42 is the value World writes to the file before loading, so this checks that a value
            // from the user's file replaces the default.
            Assert.Equal(42u, World.CoalChanceAtLoad);
            // Save rewrites the file after every Bind, writing one "key = value" line per bound
            // entry, so this counts the bound entries.
            Assert.Equal(24, File.ReadAllLines(World.ConfigPath).Count(line => line.Contains(" = ")));
        }

        [Fact]
        public void MiningARockDropsTheOresOfTheBiome()
        {
            World.Reset();
            // Reset sets every chance to 100 and every max amount to 1, so each expected material
            // appears exactly once.
            Assert.Equal("Coal CopperOre TinOre", Strike(Heightmap.Biome.BlackForest, "PickaxeAntler"));
        }

        [Fact]
        public void DiggingTerrainDropsWhenDropFromTerrainIsOn()
        {
            World.Reset();
            // Reset turns dropFromTerrain off, so it has to be switched on before the dig.
            Mod.dropFromTerrain.Value = true;
            Player player = World.AddPlayer(Heightmap.Biome.Meadows, "PickaxeAntler");
            new Attack().SpawnOnHitTerrain(player.m_position, new GameObject("digg"));
            Assert.Equal(new[] { "Coal", "Flint" }, World.Dropped());
        }

        /// <summary>
        /// Each row gives the biome, the held item's prefab name, dropEverywhere, and the expected
        /// sorted drops. The last two rows differ only by pickaxe, and the bronze one expects no
        /// Obsidian or SilverOre.
        /// </summary>
        [Theory]
        [InlineData(Heightmap.Biome.Meadows, "PickaxeIron", false, "Coal Flint")]
        [InlineData(Heightmap.Biome.BlackForest, "PickaxeIron", false, "Coal CopperOre TinOre")]
        [InlineData(Heightmap.Biome.Swamp, "PickaxeIron", false, "Coal IronScrap")]
        [InlineData(Heightmap.Biome.Mountain, "PickaxeIron", false, "Coal Obsidian SilverOre")]
        [InlineData(Heightmap.Biome.Mountain, "PickaxeAntler", false, "Coal")]
        [InlineData(Heightmap.Biome.Meadows, "PickaxeIron", true, Everything)]
        [InlineData(Heightmap.Biome.Meadows, "PickaxeBronze", true, "Coal CopperOre Flint IronScrap TinOre")]
        public void EachBiomeDropsItsOwnMaterialsAndOnlyTheIronPickaxeSilverAndObsidian(
            Heightmap.Biome biome, string held, bool dropEverywhere, string expected)
        {
            World.Reset();
            Mod.dropEverywhere.Value = dropEverywhere;
            Assert.Equal(expected, Strike(biome, held));
        }

        [Fact]
        public void DropOneTypeStopsAtTheFirstMaterialInOrder()
        {
            World.Reset();
            Mod.dropEverywhere.Value = Mod.dropOneType.Value = true;
            // Materials runs in ProcessRock's order, so each pass expects only the first material
            // still enabled and then disables it: SilverOre first, then Obsidian, and so on down
            // to Coal.
            foreach (var material in World.Materials)
            {
                Assert.Equal(material.Name, Strike(Heightmap.Biome.Meadows, "PickaxeIron"));
                material.Enabled.Value = false;
            }
        }

        [Fact]
        public void ADisabledMaterialOrOneWithChanceZeroNeverDrops()
        {
            World.Reset();
            Mod.dropEverywhere.Value = true;
            foreach (var material in World.Materials)
            {
                // Keeps Everything's sorted order with one name removed; for Flint this gives
                // "Coal CopperOre IronScrap Obsidian SilverOre TinOre".
                string others = string.Join(" ", Everything.Split(' ').Where(name => name != material.Name));
                material.Enabled.Value = false;
                Assert.Equal(others, Strike(Heightmap.Biome.Meadows, "PickaxeIron"));
                material.Enabled.Value = true;
                material.Chance.Value = 0;
                Assert.Equal(others, Strike(Heightmap.Biome.Meadows, "PickaxeIron"));
                // Chance is set back to 100 so the next material's checks still see every other
                // material drop.
                material.Chance.Value = 100;
            }
            foreach (var material in World.Materials) material.Chance.Value = 0;
            // With every chance at zero, all 200 strikes must drop nothing, so no roll may succeed
            // at chance 0.
            Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal("", Strike(Heightmap.Biome.Meadows, "PickaxeIron")));
        }

        [Fact]
        public void EachHitDropsOneToMaxAmountItems()
        {
            World.Reset();
            Mod.coalMaxAmount.Value = 3;
            // The Theory expects only Coal on Mountain with an antler pickaxe, so the number of
            // names here is the number of coal items dropped.
            var counts = Enumerable.Range(0, 60).Select(_ => Strike(Heightmap.Biome.Mountain, "PickaxeAntler").Split(' ').Length).ToList();
            Assert.All(counts, count => Assert.InRange(count, 1, 3));
            // This also expects the top amount of 3 to come up at least once in 60 strikes.
            Assert.Contains(3, counts);
        }

        [Fact]
        public void NoRollForABrokenAreaOrAHeldItemWithoutDropPrefab()
        {
            World.Reset();
            Player player = World.AddPlayer(Heightmap.Biome.Meadows, "PickaxeAntler");
            var rock = new MineRock5();
            rock.DamageArea(0, World.HitAt(player));
            // The first hit on area 0 drops. Clearing the scene leaves only the later hits to be
            // counted.
            UnityEngine.Object.Scene.Clear();
            // Area 0 is already broken, so DamageArea gives false, and no drop is expected.
            rock.DamageArea(0, World.HitAt(player));
            // A held item without a drop prefab, and below it no held item at all, both expect no
            // drop.
            player.m_weapon.m_dropPrefab = null;
            rock.DamageArea(1, World.HitAt(player));
            player.m_weapon = null;
            rock.DamageArea(2, World.HitAt(player));
            // This point is (45, 0, 45) away from the player at (5, 0, 5), about 63.6 units, and
            // no drop is expected there.
            rock.DamageArea(3, new HitData { m_point = new Vector3(50, 0, 50) });
            Assert.Empty(World.Dropped());
        }

        [Fact]
        public void NoTerrainDropWithDropFromTerrainOffOrAnotherPrefab()
        {
            World.Reset();
            Player player = World.AddPlayer(Heightmap.Biome.Meadows, "PickaxeAntler");
            // dropFromTerrain is still off from Reset, so this first dig expects nothing.
            new Attack().SpawnOnHitTerrain(player.m_position, new GameObject("digg"));
            Mod.dropFromTerrain.Value = true;
            // A prefab named anything other than digg expects nothing, even with dropFromTerrain
            // on.
            new Attack().SpawnOnHitTerrain(player.m_position, new GameObject("vfx_hit"));
            new Attack().SpawnOnHitTerrain(new Vector3(50, 0, 50), new GameObject("digg"));
            Assert.Empty(World.Dropped());
        }
    }
}

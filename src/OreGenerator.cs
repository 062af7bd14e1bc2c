/*
 * Rolls and spawns bonus ore at a hit point. ProcessRock tries each ore in a fixed order: silver,
 * obsidian, iron, copper, tin, flint, coal. An ore drops only if it is enabled, allowed for the
 * biome by IsValidBiome and passes the percent roll in IsLucky. Drop then spawns the chosen count
 * of item prefabs around the point. With DropOneType set, the first ore that drops ends the hit.
 */
using UnityEngine;

namespace RockyOreMod
{
    public static class OreGenerator
    {
        public static void ProcessRock(Vector3 hitPoint, string weapon, Heightmap.Biome biome)
        {
            // When true, several ores can drop from one hit, and each ore is rolled on its own.
            bool continueDrop = !Mod.dropOneType.Value;

            Mod.logger.LogInfo("Pickaxe " + weapon);

            // The && operators short-circuit, so IsLucky uses up a random roll only after the
            // enabled, weapon and biome checks pass.
            if (Mod.silverDropEnabled.Value && weapon == "PickaxeIron" && IsValidBiome(biome, ItemNames.SilverOre) && IsLucky(Mod.silverChance.Value))
            {
                // Unity's integer Range excludes its upper bound, so adding 1 makes MaxAmount
                // reachable. A MaxAmount of 2 gives Range(1, 3), which returns 1 or 2.
                uint amount = (uint)Random.Range(1, (int)Mod.silverMaxAmount.Value + 1);
                Mod.logger.LogInfo($"What a luck! got {amount} SilverOre");
                Drop(ItemNames.SilverOre, amount, hitPoint);
                if (!continueDrop) return;
            }

            if (Mod.obsidianDropEnabled.Value && weapon == "PickaxeIron" && IsValidBiome(biome, ItemNames.Obsidian) && IsLucky(Mod.obsidianChance.Value))
            {
                uint amount = (uint)Random.Range(1, (int)Mod.obsidianMaxAmount.Value + 1);
                Mod.logger.LogInfo($"What a luck! got {amount} Obsidian");
                Drop(ItemNames.Obsidian, amount, hitPoint);
                if (!continueDrop) return;
            }

            // Unlike silver and obsidian, iron and the ores after it do not check the weapon name.
            if (Mod.ironDropEnabled.Value && IsValidBiome(biome, ItemNames.IronScrap) && IsLucky(Mod.ironChance.Value))
            {
                uint amount = (uint)Random.Range(1, (int)Mod.ironMaxAmount.Value + 1);
                Mod.logger.LogInfo($"What a luck! got {amount} IronScrap");
                Drop(ItemNames.IronScrap, amount, hitPoint);
                if (!continueDrop) return;
            }

            if (Mod.copperDropEnabled.Value && IsValidBiome(biome, ItemNames.CopperOre) && IsLucky(Mod.copperChance.Value))
            {
                uint amount = (uint)Random.Range(1, (int)Mod.copperMaxAmount.Value + 1);
                Mod.logger.LogInfo($"What a luck! got {amount} CopperOre");
                Drop(ItemNames.CopperOre, amount, hitPoint);
                if (!continueDrop) return;
            }

            if (Mod.tinDropEnabled.Value && IsValidBiome(biome, ItemNames.TinOre) && IsLucky(Mod.tinChance.Value))
            {
                uint amount = (uint)Random.Range(1, (int)Mod.tinMaxAmount.Value + 1);
                Mod.logger.LogInfo($"What a luck! got {amount} TinOre");
                Drop(ItemNames.TinOre, amount, hitPoint);
                if (!continueDrop) return;
            }

            if (Mod.flintDropEnabled.Value && IsValidBiome(biome, ItemNames.Flint) && IsLucky(Mod.flintChance.Value))
            {
                uint amount = (uint)Random.Range(1, (int)Mod.flintMaxAmount.Value + 1);
                Mod.logger.LogInfo($"What a luck! got {amount} Flint");
                Drop(ItemNames.Flint, amount, hitPoint);
                if (!continueDrop) return;
            }

            if (Mod.coalDropEnabled.Value && IsValidBiome(biome, ItemNames.Coal) && IsLucky(Mod.coalChance.Value))
            {
                uint amount = (uint)Random.Range(1, (int)Mod.coalMaxAmount.Value + 1);
                Mod.logger.LogInfo($"What a luck! got {amount} Coal");
                Drop(ItemNames.Coal, amount, hitPoint);
                // Coal is last, so returning here whatever DropOneType says changes nothing.
                return;
            }
        }

        /// <summary>
        /// Returns true for a drop code only in its home biome. Biomes are compared by equality, so
        /// a Swamp hit accepts IronScrap but rejects copper.
        /// </summary>
        internal static bool IsValidBiome(Heightmap.Biome biome, string dropCode)
        {
            if (Mod.dropEverywhere.Value) return true;

            switch (dropCode)
            {
                case ItemNames.CopperOre:
                case ItemNames.TinOre: return biome == Heightmap.Biome.BlackForest;
                case ItemNames.Flint: return biome == Heightmap.Biome.Meadows;
                case ItemNames.IronScrap: return biome == Heightmap.Biome.Swamp;
                case ItemNames.Obsidian:
                case ItemNames.SilverOre: return biome == Heightmap.Biome.Mountain;
            }
            // Codes with no case, such as Coal, are allowed in every biome.
            return true;
        }

        internal static void Drop(string oreName, uint amount, Vector3 hitPoint)
        {
            // Each unit is its own spawned object, so an amount of 3 creates three separate
            // pickups.
            for (uint i = 0; i < amount; i++)
            {
                // Scatters each pickup up to 0.3 units from the hit so the items do not stack in
                // one spot.
                Vector3 pos = hitPoint + Random.insideUnitSphere * 0.3f;
                Object.Instantiate(ObjectDB.instance.GetItemPrefab(oreName), pos, Quaternion.identity);
            }
        }

        internal static bool IsLucky(uint chance)
        {
            // Range(0, 100) returns 0 to 99. A chance of 5 passes on rolls 0 to 4, which is 5%. A
            // chance of 0 never passes, and 100 or more always passes.
            return chance > Random.Range(0, 100);
        }
    }
}

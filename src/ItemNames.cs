/*
 * Item prefab names the mod drops: OreGenerator fetches each prefab from ObjectDB by name and keys
 * its biome rules on these strings.
 */
namespace RockyOreMod
{
    static class ItemNames
    {
        internal const string TinOre = "TinOre";
        internal const string CopperOre = "CopperOre";
        internal const string SilverOre = "SilverOre";
        internal const string Coal = "Coal";
        internal const string IronScrap = "IronScrap";
        internal const string Obsidian = "Obsidian";
        internal const string Flint = "Flint";
    }
}

/*
 * Runs as a BepInEx plugin in the game process. Awake binds every setting declared here to the
 * plugin's config file, keeping each entry in a static field, and then applies the Harmony
 * patches. The patches and OreGenerator read these fields through .Value on every hit, so they
 * depend on Awake having run first. Each ore has an Enabled switch, a percent Chance and a
 * MaxAmount, and three general switches change where and how much drops.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;

namespace RockyOreMod
{
    [BepInPlugin(pluginGuid, pluginName, pluginVersion)]
    [BepInProcess("valheim.exe")]
    public class Mod : BaseUnityPlugin
    {
        private const string pluginGuid = "example.rockyoremode";
        private const string pluginName = "Rocky Ore Mod";
        private const string pluginVersion = "1.2.0";

        /// <summary>
        /// The plugin GUID doubles as the Harmony id, so the patches applied below are grouped
        /// under this plugin.
        /// </summary>
        private readonly Harmony harmony = new Harmony(pluginGuid);
        /// <summary>
        /// Static and created when the class is initialized, so the static patch classes and
        /// OreGenerator can log without a plugin instance.
        /// </summary>
        public static ManualLogSource logger = BepInEx.Logging.Logger.CreateLogSource(pluginName);

        /// <summary>
        /// Copper rolls only in the Black Forest unless DropEverywhere is set. A Chance of 10
        /// passes IsLucky for 10 of the 100 possible rolls, and the count is then picked from 1 to
        /// MaxAmount.
        /// </summary>
        internal static ConfigEntry<bool> copperDropEnabled;
        internal static ConfigEntry<uint> copperChance;
        internal static ConfigEntry<uint> copperMaxAmount;

        /// <summary>
        /// IronScrap rolls only in the Swamp unless DropEverywhere is set, and any held item with a
        /// drop prefab can roll it.
        /// </summary>
        internal static ConfigEntry<bool> ironDropEnabled;
        internal static ConfigEntry<uint> ironMaxAmount;
        internal static ConfigEntry<uint> ironChance;

        /// <summary>
        /// Tin shares the Black Forest rule with copper and is rolled right after it.
        /// </summary>
        internal static ConfigEntry<bool> tinDropEnabled;
        internal static ConfigEntry<uint> tinMaxAmount;
        internal static ConfigEntry<uint> tinChance;

        /// <summary>
        /// IsValidBiome has no case for coal, so coal can roll in any biome. It is the last ore
        /// rolled on each hit.
        /// </summary>
        internal static ConfigEntry<bool> coalDropEnabled;
        internal static ConfigEntry<uint> coalMaxAmount;
        internal static ConfigEntry<uint> coalChance;

        /// <summary>
        /// Flint rolls only in the Meadows unless DropEverywhere is set.
        /// </summary>
        internal static ConfigEntry<bool> flintDropEnabled;
        internal static ConfigEntry<uint> flintMaxAmount;
        internal static ConfigEntry<uint> flintChance;

        /// <summary>
        /// Silver needs both the Mountain biome, unless DropEverywhere is set, and a held item
        /// whose drop prefab is named "PickaxeIron".
        /// </summary>
        internal static ConfigEntry<bool> silverDropEnabled;
        internal static ConfigEntry<uint> silverMaxAmount;
        internal static ConfigEntry<uint> silverChance;

        /// <summary>
        /// Obsidian follows the same Mountain and "PickaxeIron" rules as silver and is rolled right
        /// after it.
        /// </summary>
        internal static ConfigEntry<bool> obsidianDropEnabled;
        internal static ConfigEntry<uint> obsidianMaxAmount;
        internal static ConfigEntry<uint> obsidianChance;

        /// <summary>
        /// When true, ProcessRock returns after the first ore that actually drops, so ores earlier
        /// in its order win over later ones.
        /// </summary>
        internal static ConfigEntry<bool> dropOneType;
        /// <summary>
        /// Read only by AttackPatch. Hits handled by the MineRock5 patch roll ore whatever this is
        /// set to.
        /// </summary>
        internal static ConfigEntry<bool> dropFromTerrain;
        /// <summary>
        /// Makes IsValidBiome accept every item in every biome. The "PickaxeIron" requirement for
        /// silver and obsidian still applies.
        /// </summary>
        internal static ConfigEntry<bool> dropEverywhere;

        private void Awake()
        {
            // Bind returns the value already stored in the config file when there is one, and
            // writes the default and description otherwise.
            dropOneType = Config.Bind("General", "DropOneType", false,
                "If true, within one hit only drops one type of ore. Default is false");
            dropFromTerrain = Config.Bind(
                "General",
                "DropFromTerrain",
                false,
                "If true, drop a resource from a terrain. Default is false"
            );
            dropEverywhere = Config.Bind(
                "General",
                "DropEverywhere",
                false,
                "If true mod will force to create biome specific drop everywhere. Default is false"
            );

            flintDropEnabled = Config.Bind("FlintDrop", "Enabled", true, "Determines whether or not the flint Drop is enabled.");
            // The uint casts make the defaults uint, so Bind infers ConfigEntry<uint>. A plain int
            // literal would infer ConfigEntry<int>, which cannot be assigned to these fields.
            flintChance = Config.Bind("FlintDrop", "Chance", (uint)5, "Determines a drop chance of flint in %. From 0 to 100. Default is  5%");
            flintMaxAmount = Config.Bind("FlintDrop", "MaxAmount", (uint)2, "Determines max amount of dropped flint. Default is 2");

            copperDropEnabled = Config.Bind("CopperDrop", "Enabled", true, "Determines whether or not the Copper Drop is enabled.");
            copperChance = Config.Bind("CopperDrop", "Chance", (uint)10, "Determines a drop chance of copper in %. From 0 to 100. Default is  10%");
            copperMaxAmount = Config.Bind("CopperDrop", "MaxAmount", (uint)2, "Determines max amount of dropped copper. Default is 2");

            tinDropEnabled = Config.Bind("TinDrop", "Enabled", true, "Determines whether or not the tin Drop is enabled.");
            tinChance = Config.Bind("TinDrop", "Chance", (uint)10, "Determines a drop chance of tin in %. From 0 to 100. Default is  10%");
            tinMaxAmount = Config.Bind("TinDrop", "MaxAmount", (uint)2, "Determines max amount of dropped tin. Default is 2");

            ironDropEnabled = Config.Bind("IronDrop", "Enabled", true, "Determines whether or not the iron Drop is enabled.");
            ironChance = Config.Bind("IronDrop", "Chance", (uint)3, "Determines a drop chance of iron in %. From 0 to 100. Default is  3%");
            ironMaxAmount = Config.Bind("IronDrop", "MaxAmount", (uint)3, "Determines max amount of dropped iron. Default is 3");

            coalDropEnabled = Config.Bind("CoalDrop", "Enabled", true, "Determines whether or not the coal Drop is enabled.");
            coalChance = Config.Bind("CoalDrop", "Chance", (uint)20, "Determines a drop chance of coal in %. From 0 to 100. Default is  20%");
            coalMaxAmount = Config.Bind("CoalDrop", "MaxAmount", (uint)5, "Determines max amount of dropped coal. Default is 5");

            silverDropEnabled = Config.Bind("SilverDrop", "Enabled", true, "Determines whether or not the silver Drop is enabled.");
            silverChance = Config.Bind("SilverDrop", "Chance", (uint)1, "Determines a drop chance of silver in %. From 0 to 100. Default is  1%");
            silverMaxAmount = Config.Bind("SilverDrop", "MaxAmount", (uint)1, "Determines max amount of dropped silver. Default is 1");

            obsidianDropEnabled = Config.Bind("ObsidianDrop", "Enabled", true, "Determines whether or not the Obsidian Drop is enabled.");
            obsidianChance = Config.Bind("ObsidianDrop", "Chance", (uint)1, "Determines a drop chance of Obsidian in %. From 0 to 100. Default is 2%");
            obsidianMaxAmount = Config.Bind("ObsidianDrop", "MaxAmount", (uint)2, "Determines max amount of dropped Obsidian. Default is 2");

            // Patching runs only after every entry is bound, so a patched game method can never
            // reach a config field that is still null.
            harmony.PatchAll();
            logger.LogInfo("loaded.");
        }
    }
}

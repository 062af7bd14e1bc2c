using HarmonyLib;

namespace RockyOreMod
{
    [HarmonyPatch(typeof(MineRock5), "DamageArea")]
    public class MineRock5Patch
    {
        /// <summary>
        /// Runs after DamageArea. The nearest player within 10 units of the hit is treated as the
        /// one mining, and their biome decides the home-region checks. With none, no ore is rolled.
        /// </summary>
        static void Postfix(ref HitData hit, bool __result)
        {
            Player player = Player.GetClosestPlayer(hit.m_point, 10);
            if (player == null) return;
            Heightmap.Biome biome = player.GetCurrentBiome();
            Mod.logger.LogInfo($"biome : {biome}");

#pragma warning disable CS0618
            var weapon = player.GetCurrentWeapon();
#pragma warning restore CS0618
            // A weapon without a drop prefab gives no name to match against, so no ore is rolled.
            if (weapon?.m_dropPrefab == null) return;
            // No drop when DamageArea reports false.
            if (!__result) return;

            OreGenerator.ProcessRock(hit.m_point, weapon.m_dropPrefab.name, biome);
        }
    }
}

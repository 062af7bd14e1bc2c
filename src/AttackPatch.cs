/*
 * When terrain drops are enabled and the game spawns its "digg" prefab on a terrain hit, this
 * postfix rolls ore at the hit point for the nearest player's biome and held weapon.
 */
using HarmonyLib;
using UnityEngine;

namespace RockyOreMod
{
    [HarmonyPatch(typeof(Attack))]
    public class AttackPatch
    {
        [HarmonyPostfix]
        [HarmonyPatch("SpawnOnHitTerrain")]
        static void SpawnOnHitTerrainPostfix(Attack __instance, ref Vector3 hitPoint, ref GameObject prefab)
        {
            if (Mod.dropFromTerrain.Value && prefab.name == "digg")
            {
                Player player = Player.GetClosestPlayer(hitPoint, 10);
                if (player == null) return;
#pragma warning disable CS0618
                var weapon = player.GetCurrentWeapon();
#pragma warning restore CS0618
                Heightmap.Biome biome = player.GetCurrentBiome();
                Mod.logger.LogInfo($"biome : {biome}");

                if (weapon?.m_dropPrefab == null) return;

                // ProcessRock compares the drop prefab's name against "PickaxeIron" to decide
                // whether silver and obsidian may drop.
                OreGenerator.ProcessRock(hitPoint, weapon.m_dropPrefab.name, biome);
            }
        }
    }
}

/*
 * Reads the plugin's settings and hooks EpicLoot's sacrifice list so that its costs are replaced
 * by scaled copies. Awake fills the static sacrifice percent and resource costs before it patches,
 * because the Postfix reads those statics on every call.
 */
using System.IO;
using System.Reflection;
using BepInEx;
using HarmonyLib;

namespace JalleRix.EpicLootSacrificeRecycler
{
    [BepInPlugin(Guid, "Epic Loot Sacrifice Recycler", "1.0.0")]
    public sealed class Plugin : BaseUnityPlugin
    {
        private const string Guid = "JalleRix.EpicLootSacrificeRecycler";
        private static int sacrifice;
        private static ResourceCosts resources;

        private void Awake()
        {
            // Config read its file when it was built, so after a legacy file is copied in it must
            // be reloaded before any Bind.
            if (ConfigMigration.CopyIfMissing(Path.Combine(Paths.ConfigPath, "JalleRix.Recycler.cfg"), Config.ConfigFilePath, Logger.LogWarning)) Config.Reload();
            sacrifice = Config.Bind("General", "Sacrifice", 100).Value;
            resources = new ResourceCosts();
            foreach (FieldInfo field in typeof(ResourceCosts).GetFields())
            {
                object current = field.GetValue(resources);
                // Each field's starting value is its default and sets the entry's type: int fields
                // bind as int, and every other field binds as string.
                field.SetValue(resources, current is int ? (object)Config.Bind("Resources", field.Name, (int)current).Value : Config.Bind("Resources", field.Name, (string)current).Value);
            }
            MethodInfo method = EpicLootCompatibility.SacrificeItems(AccessTools.TypeByName("EpicLoot.CraftingV2.EnchantingUIController"), AccessTools.TypeByName("EpicLoot_UnityLib.InventoryItemListElement"));
            new Harmony(Guid).Patch(method, postfix: new HarmonyMethod(typeof(Plugin), nameof(Postfix)));
        }

        /// <summary>
        /// Harmony hands over the original return value by reference, so assigning it replaces the
        /// list that EpicLoot's callers receive.
        /// </summary>
        private static void Postfix(ref object __result) { __result = CostPolicy.CopyCosts(__result, "Amount", sacrifice, "Item", resources); }
    }
}

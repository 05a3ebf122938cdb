// A plain stand-in for the game Valheim with the Epic Loot mod: an inventory from the command line, the sacrifice list
// Epic Loot's enchanting table shows, and the host's part of loading the plugin as BepInEx does.
using System;
using System.Collections.Generic;
using System.Reflection;
using EpicLoot_UnityLib;
using JalleRix.EpicLootSacrificeRecycler;

namespace EpicLoot_UnityLib
{
    public class InventoryItemListElement
    {
        public string Item;
        public int Amount;
    }
}

namespace EpicLoot.CraftingV2
{
    public class EnchantingUIController
    {
        public static readonly List<InventoryItemListElement> Inventory = new List<InventoryItemListElement>();

        private static List<InventoryItemListElement> GetSacrificeItems() { return new List<InventoryItemListElement>(Inventory); }
    }

    public static class Host
    {
        public static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                string[] parts = arg.Split(':');
                EnchantingUIController.Inventory.Add(new InventoryItemListElement { Item = parts[0], Amount = int.Parse(parts[1]) });
            }
            typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Plugin(), null);
            // Called through reflection, as a direct call could be inlined past the patch.
            object items = typeof(EnchantingUIController).GetMethod("GetSacrificeItems", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            foreach (InventoryItemListElement item in (List<InventoryItemListElement>)items) Console.WriteLine(item.Item + " x" + item.Amount);
        }
    }
}

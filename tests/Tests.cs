/*
 * xUnit tests that run the plugin end to end through Host.Main and check CostPolicy,
 * ResourceCosts.Percent, EpicLootCompatibility.SacrificeItems and ConfigMigration directly. The
 * first test changes the process-wide working directory and console output, so it relies on that
 * global state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EpicLoot.CraftingV2;
using EpicLoot_UnityLib;
using JalleRix.EpicLootSacrificeRecycler;
using Xunit;

public class Tests
{
    private static InventoryItemListElement Entry(string item, int amount) { return new InventoryItemListElement { Item = item, Amount = amount }; }

    [Fact]
    public void PluginImportsLegacySettingsAndScalesTheSacrificeList()
    {
        // A fresh working directory makes the relative config path resolve here. The legacy file
        // is written before Host.Main, so CopyIfMissing finds it and finds no current file.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Directory.CreateDirectory("BepInEx/config");
        File.WriteAllText("BepInEx/config/JalleRix.Recycler.cfg", "[General]\nSacrifice = 50\n[Resources]\nShards = 50\n");
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Host.Main(new[] { "Wood:7", "ShardMagic:3", "Resin:0" });
        // Wood 7 at 50% is 3.5, rounded up to 4. ShardMagic 3 matches Scale(3, 50, 50), which
        // gives 1. Resin 0 is missing from the output, so zero results are dropped.
        Assert.Equal("Wood x4\nShardMagic x1\n", output.ToString());
        // The inventory keeps its amounts, which shows the postfix returns copies rather than
        // changing the originals.
        Assert.Equal(new[] { 7, 3, 0 }, EnchantingUIController.Inventory.Select(e => e.Amount));
    }

    [Fact]
    public void ScaleRoundsUpAndRejectsOutOfRangeValues()
    {
        // 3 × 0.5 × 0.5 = 0.75, which rounds up to 1.
        Assert.Equal(1, CostPolicy.Scale(3, 50, 50));
        // A first percent of 101, a second percent of -1 and a negative amount are each rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => CostPolicy.Scale(3, 101));
        Assert.Throws<ArgumentOutOfRangeException>(() => CostPolicy.Scale(3, 100, -1));
        Assert.Throws<ArgumentOutOfRangeException>(() => CostPolicy.Scale(-1, 100));
    }

    [Fact]
    public void CopyCostsKeepsTheShapeAndSourceAndDropsZeroEntries()
    {
        InventoryItemListElement[] source = { Entry("Wood", 4), Entry("Resin", 0), Entry("Coins", 4) };
        // With Gold at 50, Coins 4 × 50% × 50% gives 1 and Wood 4 × 50% gives 2. Resin is dropped,
        // and an array stays an array.
        InventoryItemListElement[] array = (InventoryItemListElement[])CostPolicy.CopyCosts(source, "Amount", 50, "Item", new ResourceCosts { Gold = 50 });
        Assert.Equal(new[] { 2, 1 }, array.Select(e => e.Amount));
        Assert.Equal(new[] { 4, 0, 4 }, source.Select(e => e.Amount));
        // Without ResourceCosts, Coins gets only the 50% sacrifice, giving 2. A list input yields
        // a list.
        List<InventoryItemListElement> list = (List<InventoryItemListElement>)CostPolicy.CopyCosts(source.ToList(), "Amount", 50);
        Assert.Equal(new[] { 2, 2 }, list.Select(e => e.Amount));
    }

    [Fact]
    public void PercentTakesTheFirstMatchingListAndDefaultsToMaterials()
    {
        // " coins " still matches "Coins", so the match trims and ignores case. Gold is checked
        // before Runes, so 20 wins over 30. Wood matches no list and falls back to Materials.
        ResourceCosts costs = new ResourceCosts { Materials = 10, Gold = 20, Runes = 30, GoldPrefabs = " coins ", RunePrefabs = "Coins" };
        Assert.Equal(20, costs.Percent("Coins"));
        Assert.Equal(10, costs.Percent("Wood"));
        Assert.Throws<ArgumentException>(() => costs.Percent(" "));
    }

    /// <summary>
    /// CategoryController has both overloads and LegacyController has only the parameterless one.
    /// Tests has neither, which gives MissingMethodException.
    /// </summary>
    public class CategoryController
    {
        public enum SacrificeCategory { Items }

        private static List<object> GetSacrificeItems() { return null; }

        private static List<object> GetSacrificeItems(SacrificeCategory category) { return null; }
    }

    public class LegacyController
    {
        public enum SacrificeCategory { Items }

        private static List<object> GetSacrificeItems() { return null; }
    }

    [Fact]
    public void SacrificeItemsPrefersTheCategoryOverload()
    {
        Assert.Single(EpicLootCompatibility.SacrificeItems(typeof(CategoryController), typeof(object)).GetParameters());
        Assert.Empty(EpicLootCompatibility.SacrificeItems(typeof(LegacyController), typeof(object)).GetParameters());
        Assert.Throws<MissingMethodException>(() => EpicLootCompatibility.SacrificeItems(typeof(Tests), typeof(object)));
    }

    [Fact]
    public void CopyIfMissingImportsOnlyWhenNoCurrentFileExists()
    {
        string folder = Directory.CreateTempSubdirectory().FullName, legacy = Path.Combine(folder, "legacy.cfg"), current = Path.Combine(folder, "current.cfg");
        File.WriteAllText(legacy, "legacy");
        // Passing Assert.Fail as the warning callback makes any warning fail the test.
        Assert.True(ConfigMigration.CopyIfMissing(legacy, current, Assert.Fail));
        File.WriteAllText(current, "current");
        Assert.False(ConfigMigration.CopyIfMissing(legacy, current, Assert.Fail));
        Assert.Equal("current", File.ReadAllText(current));
        List<string> warnings = new List<string>();
        // When the target folder is missing, the copy fails, the method returns false and reports
        // one warning instead of throwing.
        Assert.False(ConfigMigration.CopyIfMissing(legacy, Path.Combine(folder, "missing", "current.cfg"), warnings.Add));
        Assert.Single(warnings);
    }
}

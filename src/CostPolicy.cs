/*
 * Scales item costs by whole-number percentages, rounding up, and builds reduced copies of cost
 * lists through reflection. ResourceCosts picks the resource percentage from the item's prefab
 * name, and CostPolicy multiplies it with an operation percentage. CopyCosts drops entries whose
 * scaled amount is zero and returns the same kind of collection it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace JalleRix.EpicLootSacrificeRecycler
{
    public sealed class ResourceCosts
    {
        /// <summary>
        /// All five percentages are on a 0 to 100 scale, which Scale enforces.
        /// </summary>
        public int Materials = 100, Gold = 100, Runes = 100, Shards = 100, Tokens = 100;
        public string GoldPrefabs = "Coins,Gold", RunePrefabs = "RunestoneMagic,RunestoneRare,RunestoneEpic,RunestoneLegendary,RunestoneMythic,RunestoneAncient";
        public string ShardPrefabs = "ShardMagic,ShardRare,ShardEpic,ShardLegendary,ShardMythic,ShardAncient";
        public string TokenPrefabs = "ForestToken,IronBountyToken,GoldBountyToken";

        /// <summary>
        /// Lists are checked in order gold, runes, shards, tokens, so a name in two lists takes the
        /// first match; unmatched names fall back to Materials.
        /// </summary>
        public int Percent(string prefab)
        {
            if (Contains(GoldPrefabs, prefab)) return Gold; if (Contains(RunePrefabs, prefab)) return Runes;
            if (Contains(ShardPrefabs, prefab)) return Shards; if (Contains(TokenPrefabs, prefab)) return Tokens; return Materials;
        }

        private static bool Contains(string names, string prefab)
        {
            // Blank prefabs throw here, even when every list is empty.
            if (string.IsNullOrWhiteSpace(prefab)) throw new ArgumentException("Missing cost prefab");
            foreach (string name in (names ?? "").Split(','))
                if (string.Equals(name.Trim(), prefab, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }
    }

    public static class CostPolicy
    {
        public static int Scale(int amount, int percent) { return Scale(amount, percent, 100); }

        public static int Scale(int amount, int operationPercent, int resourcePercent)
        {
            if (amount < 0 || operationPercent < 0 || operationPercent > 100 || resourcePercent < 0 || resourcePercent > 100)
                throw new ArgumentOutOfRangeException();
            // Ceiling division over the 10000 combined scale: amount 7 at 50% and 100% gives
            // (35000 + 9999) / 10000 = 4; any nonzero amount with nonzero percentages stays at
            // least 1.
            return checked((int)(((long)amount * operationPercent * resourcePercent + 9999L) / 10000L));
        }

        public static object CopyCosts(object source, string amountMember, int percent)
        {
            return CopyCosts(source, amountMember, percent, null, null);
        }

        public static object CopyCosts(object source, string amountMember, int percent, string prefabMember, ResourceCosts resources)
        {
            if (source == null) return null;
            Type type = source.GetType();
            // A non-array source is assumed generic, with its first type argument as the element
            // type.
            Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList copy = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
            foreach (object element in (IEnumerable)source)
            {
                int resourcePercent = resources == null ? 100 : resources.Percent(Convert.ToString(Reflect.Get(element, prefabMember)));
                int adjusted = Scale(Convert.ToInt32(Reflect.Get(element, amountMember)), percent, resourcePercent);
                // Entries scaled to zero are removed, not kept with amount zero.
                if (adjusted == 0) continue;
                // A shallow clone is changed so that source elements keep their original amounts.
                object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(element, null);
                Reflect.Set(clone, amountMember, adjusted); copy.Add(clone);
            }
            // Arrays come back as arrays of the same length as the filtered list; other sources
            // come back as List<T>.
            if (!type.IsArray) return copy;
            Array array = Array.CreateInstance(item, copy.Count); copy.CopyTo(array, 0); return array;
        }
    }
}

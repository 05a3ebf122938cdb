/*
 * Locates by reflection the static, non-generic GetSacrificeItems method that returns a List of
 * the given element type. An overload taking a single nested SacrificeCategory enum is preferred,
 * then a parameterless one. Each choice is accepted only if exactly one candidate matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JalleRix.EpicLootSacrificeRecycler
{
    internal static class EpicLootCompatibility
    {
        internal static MethodInfo SacrificeItems(Type controller, Type listElement)
        {
            var returnType = typeof(List<>).MakeGenericType(listElement);
            var candidates = controller.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == "GetSacrificeItems" && m.IsStatic && !m.IsGenericMethod && m.ReturnType == returnType).ToArray();
            Type category = controller.GetNestedType("SacrificeCategory", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            // If the nested type is missing or not an enum, only the parameterless form is tried.
            if (category != null && category.IsEnum)
            {
                var withCategory = candidates.Where(m => { ParameterInfo[] p = m.GetParameters(); return p.Length == 1 && p[0].ParameterType == category; }).ToArray();
                if (withCategory.Length == 1) return withCategory[0];
            }
            var legacy = candidates.Where(m => m.GetParameters().Length == 0).ToArray();
            if (legacy.Length == 1) return legacy[0];
            // Zero or several matches in both groups end here with an exception instead of a
            // guess.
            throw new MissingMethodException(controller.FullName, "GetSacrificeItems() or GetSacrificeItems(SacrificeCategory) returning List<InventoryItemListElement>");
        }
    }
}

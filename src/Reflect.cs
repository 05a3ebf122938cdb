/*
 * Reads and writes an instance field by name on the object's runtime type, public or not. When no
 * such field exists it throws MissingFieldException rather than returning null.
 */
using System;
using System.Reflection;

namespace JalleRix.EpicLootSacrificeRecycler
{
    internal static class Reflect
    {
        internal static object Get(object target, string member) { return Field(target, member).GetValue(target); }

        internal static void Set(object target, string member, object value) { Field(target, member).SetValue(target, value); }

        private static FieldInfo Field(object target, string member)
        {
            // Private fields declared on a base class are not found here.
            FieldInfo field = target.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null) throw new MissingFieldException(target.GetType().FullName, member);
            return field;
        }
    }
}

/*
 * Copies a legacy config file to the current path only when the current file is absent and the
 * legacy one exists.
 */
using System;
using System.IO;

namespace JalleRix.EpicLootSacrificeRecycler
{
    internal static class ConfigMigration
    {
        internal static bool CopyIfMissing(string legacyPath, string currentPath, Action<string> warn)
        {
            if (File.Exists(currentPath) || !File.Exists(legacyPath)) return false;
            // With overwrite off, an existing target raises IOException, so it is kept.
            try { File.Copy(legacyPath, currentPath, false); return true; }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            { warn("Could not import legacy Recycler settings. Original config was kept: " + ex.Message); return false; }
        }
    }
}

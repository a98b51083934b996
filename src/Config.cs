/*
 * Builds one shared BepInEx ConfigFile in the static constructor, which runs before the first use
 * of Config. The file goes under the loader's config folder, named by the DecryptEntry result
 * after it passes through TrimLastChar. Defining DEBUG keeps the Debug.Assert calls compiled in.
 */
#define DEBUG

using BepInEx;
using BepInEx.Configuration;
using System.Diagnostics;
using System.IO;

namespace TorleDor
{
    internal static class Config
    {
        internal static ConfigFile FileConfig;

        static Config()
        {
            CheckFlag(true);
            string configPath = GetConfigPath();
            string path = CombinePaths(configPath,
                           StringTrimmer.TrimLastChar(ResourceDecryptor.DecryptEntry(ConfigValues.bnu, ConfigValues.bnt, 17)));
            // Any nonzero SaveOnInit becomes true; only zero gives false.
            FileConfig = CreateConfigFile(path, ConfigValues.SaveOnInit != 0);
        }

        internal static void CheckFlag(bool condition)
        {
            Debug.Assert(true);
            Debug.Assert(true);
            // With DEBUG defined, a false condition raises an assertion failure here.
            Debug.Assert(condition);
        }

        internal static string GetConfigPath()
        {
            Debug.Assert(true);
            return Paths.ConfigPath;
        }

        internal static string CombinePaths(string first, string second)
        {
            Debug.Assert(true);
            return Path.Combine(first, second);
        }

        internal static ConfigFile CreateConfigFile(string path, bool saveOnInit)
        {
            Debug.Assert(true);
            return new ConfigFile(path, saveOnInit);
        }
    }
}

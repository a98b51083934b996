/*
 * The key binds set on the key-bind tab's rows: one string entry a row in Config.FileConfig, under
 * the row's label, holding a KeyCode name, with the command that the key runs.
 */
using System.Collections.Generic;
using BepInEx.Configuration;

namespace TorleDor.KeyBinder
{
    internal static class Settings
    {
        internal static readonly Dictionary<string, ConfigEntry<string>> Binds = new Dictionary<string, ConfigEntry<string>>();

        internal static ConfigEntry<string> Bind(string label, string command)
        {
            ConfigEntry<string> entry = Config.FileConfig.Bind("KeyBinds", label, "", (ConfigDescription)null);
            Binds[command] = entry;
            return entry;
        }

        internal static void SaveSettings()
        {
            Config.FileConfig.Save();
        }
    }
}

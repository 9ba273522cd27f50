// Stand-in for ModConfigEnforcer (prinotix.modconfigenforcer), which syncs a mod's settings from the
// server: here there is no server, so each variable is bound into the mod's own BepInEx ConfigFile and a
// changed value calls the mod's callback.
using System;
using System.Collections.Generic;
using BepInEx.Configuration;

namespace ModConfigEnforcer
{
    public static class ConfigManager
    {
        private static readonly Dictionary<string, ConfigFile> s_modConfigs = new Dictionary<string, ConfigFile>();

        /// <summary>
        /// This stub never invokes serverConfigReceived; ModConfigEnforcer calls it when a server's
        /// values arrive.
        /// </summary>
        public static void RegisterMod(string modName, ConfigFile configFile, Action serverConfigReceived, Action configChanged)
        {
            s_modConfigs[modName] = configFile;
            configFile.SettingChanged += (sender, args) => configChanged();
        }

        public static ConfigVariable<T> RegisterModConfigVariable<T>(string modName, string varName, T defaultValue, string configSection, string configDescription)
        {
            return RegisterModConfigVariable(modName, varName, defaultValue, configSection, new ConfigDescription(configDescription));
        }

        public static ConfigVariable<T> RegisterModConfigVariable<T>(string modName, string varName, T defaultValue, string configSection, ConfigDescription configDescription)
        {
            return new ConfigVariable<T>(s_modConfigs[modName].Bind(configSection, varName, defaultValue, configDescription));
        }
    }

    public class ConfigVariable<T>
    {
        private readonly ConfigEntry<T> m_entry;

        public ConfigVariable(ConfigEntry<T> entry)
        {
            m_entry = entry;
        }

        public T Value => m_entry.Value;
    }
}

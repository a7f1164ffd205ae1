// Stand-in for the ServerSync library: it keeps the entries that a mod syncs and its locking entry.
// Syncing with a server is not rebuilt.
using System.Collections.Generic;
using BepInEx.Configuration;

namespace ServerSync
{
    public class ConfigSync
    {
        public readonly string Name;
        public string DisplayName;
        public string CurrentVersion;
        public string MinimumRequiredVersion;
        public readonly List<ConfigEntryBase> allConfigs = new List<ConfigEntryBase>();
        public ConfigEntryBase lockingConfig;

        public ConfigSync(string name) => Name = name;

        public void AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig) => this.lockingConfig = lockingConfig;

        public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
        {
            allConfigs.Add(configEntry);
            return new SyncedConfigEntry<T>(configEntry);
        }
    }

    public class SyncedConfigEntry<T>
    {
        public readonly ConfigEntry<T> SourceConfig;
        public bool SynchronizedConfig = true;

        public SyncedConfigEntry(ConfigEntry<T> sourceConfig) => SourceConfig = sourceConfig;
    }
}

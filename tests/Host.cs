using System;
using System.IO;
using System.Linq;
using BepInEx;
using TheFisher;
using static TheFisher.Example.Program;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TheFisher.Tests
{
    /// <summary>
    /// The host's part, done once for the whole run: the loader loads the plug-in, the game wakes
    /// ObjectDB at the main menu, before any ZNetScene, then its ZNetScene, then ObjectDB three times,
    /// the first time without FishRaw.
    /// </summary>
    internal static class Host
    {
        public static readonly GameObject PluginObject = new GameObject("BepInEx_Manager");
        public static readonly TheFisherPlugin Plugin;
        public static readonly string ConfigFile;
        public static readonly string ConfigTextAfterLoad;
        public static readonly ZNetScene Scene;
        public static readonly ObjectDB DbWithoutFishRaw;
        public static readonly ObjectDB Db;
        public static readonly ObjectDB DbAgain;

        static Host()
        {
            Paths.ConfigPath = Path.Combine(Path.GetTempPath(), "TheFisherTests-" + Guid.NewGuid().ToString("N"));
            ConfigFile = Path.Combine(Paths.ConfigPath, "quaririx.TheFisher.cfg");
            Plugin = PluginObject.AddComponent<TheFisherPlugin>();
            StandInEngine.Frame();
            ConfigTextAfterLoad = File.ReadAllText(ConfigFile);

            var items = new[] { "FishRaw", "Wood", "Resin", "FineWood", "Crystal" }.Select(Item).ToList();
            var stations = new[] { "piece_cauldron", "piece_preptable" }.Select(Station).ToList();
            Wake<ObjectDB>(db => db.m_items.AddRange(items));
            Scene = Wake<ZNetScene>(scene => scene.m_prefabs.AddRange(items.Concat(stations)));
            DbWithoutFishRaw = Wake<ObjectDB>(db => db.m_items.AddRange(items.Skip(1)));
            Db = Wake<ObjectDB>(db => db.m_items.AddRange(items));
            DbAgain = Wake<ObjectDB>(db => db.m_items.AddRange(items));
        }
    }
}

namespace TheFisher.Tests
{
    /// <summary>What is written on the console while an action runs.</summary>
    internal static class Capture
    {
        private static StringWriter writer = new StringWriter();

        public static string Text => writer.ToString();

        public static string Console(Action action)
        {
            var original = System.Console.Out;
            writer = new StringWriter();
            System.Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(original);
            }
            return writer.ToString();
        }
    }
}

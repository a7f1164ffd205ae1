// Stand-in for the UpgradeWorld library: it keeps each registered console command and, when the host
// runs one as a player types it, gives back the commands that it starts. The world edit itself
// belongs to that library and the game, and is not rebuilt.
using System;
using System.Collections.Generic;

namespace UpgradeWorld
{
    public static class Upgrade
    {
        private static readonly Dictionary<string, string[]> commands = new Dictionary<string, string[]>();

        public static void Register(string name, string description, string[] commands) => Upgrade.commands[name] = commands;

        /// <summary>Stand-in only: the game's console. An unknown command starts nothing.</summary>
        public static string[] Run(string typed) =>
            commands.TryGetValue(typed.Trim(), out var started) ? started : Array.Empty<string>();
    }
}

// Stand-in for the HarmonyLibs helper library: it writes a mod's lines on the console, in colour,
// under the mod's name.
using System;

namespace HarmonyLibs
{
    public class HarmonyCore
    {
        private string modName = "";

        public static HarmonyCore Instance { get; } = new HarmonyCore();

        public void Init(string modName) => this.modName = modName;

        public void Ciano(string text) => Write(ConsoleColor.Cyan, text);

        public void Verde(string text) => Write(ConsoleColor.Green, text);

        private void Write(ConsoleColor color, string text)
        {
            Console.ForegroundColor = color;
            Console.WriteLine($"[{modName}] {text}");
            Console.ResetColor();
        }
    }
}

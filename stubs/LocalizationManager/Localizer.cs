// Stand-in for the LocalizationManager library: it reads the English translation file that ships
// as an embedded resource of the calling assembly and hands each word to the game's Localization.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using YamlDotNet.Serialization;

namespace LocalizationManager
{
    public static class Localizer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Load()
        {
            var assembly = Assembly.GetCallingAssembly();
            string resource = assembly.GetManifestResourceNames().First(name => name.EndsWith("English.yml"));
            using var reader = new StreamReader(assembly.GetManifestResourceStream(resource));
            var words = new DeserializerBuilder().Build().Deserialize<Dictionary<string, string>>(reader);
            foreach (var word in words)
                Localization.instance.AddWord(word.Key, word.Value);
        }
    }
}

/*
 * Checks what loading the plug-in sets up, using the state Host builds once: the config file text,
 * the UpgradeWorld commands, and the items and prefabs with their piece costs. It also checks the
 * registered locations and the recipes that turn fish into FishRaw in each woken ObjectDB. Two
 * tests then rewrite the shared config file and run frames, to see a changed value taken up only
 * while frames run, a value saved when the plug-in object is destroyed, and an unreadable value
 * logged while the entry keeps its old value.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BepInEx.Configuration;
using LocationManager;
using UnityEngine;
using UpgradeWorld;
using Xunit;

namespace TheFisher.Tests
{
    public class PluginTests
    {
        [Fact]
        public void PluginLoadsAndRegistersItsThings()
        {
            // (?s) lets . match line breaks, so the file must begin with the [General] section and
            // hold the line Force Server Config = true somewhere after it.
            Assert.Matches(@"(?s)^\[General\].*\nForce Server Config = true", Host.ConfigTextAfterLoad);
            Assert.NotEmpty(Upgrade.Run("thefisher_add"));

            Assert.Equal(45, Host.Db.m_items.Count(item => item.name.StartsWith("TF")));
            var prefabs = Host.Scene.m_prefabs;
            Assert.Equal(47, prefabs.Count(prefab => prefab.GetComponent<Piece>() != null));
            // Prefabs with no Piece, ItemDrop or CraftingStation are counted apart from the
            // pieces, items and Host's two stations.
            Assert.Equal(17, prefabs.Count(prefab => prefab.GetComponent<Piece>() == null && prefab.GetComponent<ItemDrop>() == null && prefab.GetComponent<CraftingStation>() == null));
            foreach (var piece in prefabs.Select(prefab => prefab.GetComponent<Piece>()).Where(piece => piece != null))
            {
                var cost = piece.m_resources.Select(resource => (resource.m_resItem.name, resource.m_amount)).ToArray();
                Assert.All(piece.m_resources, resource => Assert.True(resource.m_recover));
                // Tank pieces cost a fixed set of materials; every other piece costs Wood 4 and
                // Resin 4 and then exactly one fish.
                if (piece.name.StartsWith("TheFisherTank"))
                {
                    Assert.Equal(new[] { ("FineWood", 40), ("Resin", 10), ("Crystal", 10) }, cost);
                    continue;
                }
                Assert.Equal(new[] { ("Wood", 4), ("Resin", 4) }, cost.Take(2));
                var fish = cost.Skip(2).Single();
                Assert.Equal(1, fish.m_amount);
                // The fish's name less its first three characters must appear in the piece's name,
                // case ignored, so TF1Clownfish needs clownfish.
                Assert.Contains(fish.name.Substring(3).ToLower(), piece.name.ToLower());
            }

            var spots = Location.registeredLocations.Select(spot => (spot.Name, spot.Biome, spot.SpawnAltitude.min, spot.SpawnAltitude.max, spot.Count));
            Assert.Equal(new[]
            {
                ("Spawn1_TheFisher", Heightmap.Biome.Meadows, -4f, -2f, 80),
                ("Spawn2_TheFisher", Heightmap.Biome.Plains, -4f, -2f, 80),
                ("Spawn3_TheFisher", Heightmap.Biome.Ocean, -100f, -1f, 80),
                ("Spawn4_TheFisher", Heightmap.Biome.Meadows, -2f, -1f, 80),
            }, spots);
        }

        [Fact]
        public void FishTurnIntoRawFishOnceFishRawExists()
        {
            // DbWithoutFishRaw was woken without FishRaw, so no recipe was made for it.
            Assert.Empty(Host.DbWithoutFishRaw.m_recipes);

            var recipes = Host.Db.m_recipes;
            Assert.All(recipes, recipe => Assert.Same(Host.Db.GetItemPrefab("FishRaw").GetComponent<ItemDrop>(), recipe.m_item));
            Assert.All(recipes, recipe => Assert.Equal(1, recipe.m_resources.Single().m_amount));
            static List<(string, string, int)> Made(ObjectDB db) =>
                db.m_recipes.Select(recipe => (recipe.m_resources.Single().m_resItem.name, recipe.m_craftingStation.name, recipe.m_amount)).ToList();
            var made = Made(Host.Db);
            var fish = Host.Db.m_items.Select(item => item.name).Where(name => name.StartsWith("TF")).ToList();
            // TF1 fish also cook at the cauldron for 1; every fish but TFCrab goes to the prep
            // table for the digit after TF, as in TF3Starfishred giving 3.
            var expected = fish.Where(name => name.StartsWith("TF1")).Select(name => (name, "piece_cauldron", 1))
                .Concat(fish.Where(name => name != "TFCrab").Select(name => (name, "piece_preptable", name[2] - '0')));
            Assert.Equal(expected.OrderBy(recipe => recipe), made.OrderBy(recipe => recipe));
            Assert.Contains(("TF3Starfishred", "piece_preptable", 3), made);
            // 13 cauldron recipes, one for each TF1 item, plus 44 prep table ones, the 45 TF items
            // less TFCrab.
            Assert.Equal(13 + 44, made.Count);
            // A world loaded again wakes a new ObjectDB, which gets the same recipes.
            Assert.Equal(made, Made(Host.DbAgain));
        }

        [Fact]
        public void WorldUpgradeCommandsCoverEverySpot()
        {
            _ = Host.Plugin;
            var spots = Location.registeredLocations.Select(spot => spot.Name).OrderBy(name => name);
            foreach (var (typed, started) in new[] { ("thefisher_add", "locations_add"), ("thefisher_remove", "locations_remove") })
            {
                // Splitting on spaces and commas and dropping empty words leaves the started
                // command, the spot names, and start at the end.
                var words = Upgrade.Run(typed).Single().Split(' ', ',').Where(word => word.Length > 0).ToList();
                Assert.Equal(started, words.First());
                Assert.Equal("start", words.Last());
                Assert.Equal(spots, words.Skip(1).SkipLast(1).OrderBy(name => name));
            }
        }

        [Fact]
        public void ConfigFileIsFollowedAndSavedOnExit()
        {
            Assert.Contains("## Force Server Config [Synced with Server]", Host.ConfigTextAfterLoad);
            var entry = (ConfigEntry<bool>)Host.Plugin.Config["General", "Force Server Config"];
            Assert.True(entry.Value);

            // Rewrites the file with false; after 300 ms without a frame the entry still holds
            // true.
            File.WriteAllText(Host.ConfigFile, Host.ConfigTextAfterLoad.Replace("= true", "= false"));
            Thread.Sleep(300);
            Assert.True(entry.Value);
            // The entry turns false only while frames run, within at most 200 frames 10 ms apart.
            for (int frame = 0; frame < 200 && entry.Value; frame++)
            {
                Thread.Sleep(10);
                StandInEngine.Frame();
            }
            Assert.False(entry.Value);

            // With the file deleted, destroying the plug-in object writes it again, now holding
            // the value false.
            File.Delete(Host.ConfigFile);
            StandInEngine.Destroy(Host.PluginObject);
            Assert.Contains("Force Server Config = false", File.ReadAllText(Host.ConfigFile));
        }

        [Fact]
        public void UnreadableConfigValueIsLoggedAndTheGameRunsOn()
        {
            var entry = (ConfigEntry<bool>)Host.Plugin.Config["General", "Force Server Config"];
            bool before = entry.Value;
            var output = Capture.Console(() =>
            {
                File.WriteAllText(Host.ConfigFile, Host.ConfigTextAfterLoad.Replace("= true", "= maybe"));
                // Capture.Text reads the writer Capture.Console installed, so the loop stops as
                // soon as the second error line appears.
                for (int frame = 0; frame < 200 && !Capture.Text.Contains("check your config"); frame++)
                {
                    Thread.Sleep(10);
                    StandInEngine.Frame();
                }
            });
            Assert.Contains("[Error  : TheFisher] There was an issue loading your quaririx.TheFisher.cfg", output);
            Assert.Contains("[Error  : TheFisher] Please check your config entries for spelling and format!", output);
            // The unreadable value leaves the entry at what it held before.
            Assert.Equal(before, entry.Value);
        }
    }
}

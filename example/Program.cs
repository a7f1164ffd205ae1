/*
 * Runs the plug-in once from loading to exit and prints each step. It sets the config folder and
 * attaches the plug-in. It then wakes a ZNetScene and an ObjectDB that already hold plain items
 * and two crafting stations, and prints the pieces and recipes they end up with. After that it
 * runs a console command, builds a tank, has a player use each item named on the command line on
 * it, feeds the fish, advances time in steps, destroys the loader and prints the config file.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using UnityEngine;
using UpgradeWorld;

namespace TheFisher.Example
{
    /// <summary>
    /// The host's part, with the stand-ins: the loader loads the plug-in, the game wakes its scene and
    /// object database, a tank is placed, a player uses the fish items named on the command line on
    /// it and feeds the fish, frames run, and the game exits.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] itemNames)
        {
            // This must come first: AddComponent below runs the BaseUnityPlugin constructor, which
            // builds the config file path from Paths.ConfigPath, and that getter creates the
            // folder.
            Paths.ConfigPath = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config");
            var loader = new GameObject("BepInEx_Manager");
            loader.AddComponent<TheFisherPlugin>();
            StandInEngine.Frame();
            Console.WriteLine($"1. Plug-in loaded, config folder {Paths.ConfigPath}");

            var things = new[] { "FishRaw", "Wood", "Resin", "FineWood", "Crystal" }.Select(Item).ToList();
            var stations = new[] { "piece_cauldron", "piece_preptable" }.Select(Station).ToList();
            // setUp runs while the object is inactive, so these prefabs are in m_prefabs before
            // the ZNetScene wakes; the ItemManager and PieceManager prefixes on Awake then append
            // the prefabs they registered.
            var scene = Wake<ZNetScene>(netScene => netScene.m_prefabs.AddRange(things.Concat(stations)));
            // The items must be in m_items before waking, since the PieceManager postfix on
            // ObjectDB.Awake looks each piece's requirements up by item name and drops, with a
            // warning, any it cannot find.
            var db = Wake<ObjectDB>(objectDB => objectDB.m_items.AddRange(things));
            var trophy = scene.GetPrefab("Trophy_TF1Clownfish").GetComponent<Piece>();
            Console.WriteLine($"2. ObjectDB: {db.m_items.Count} items, {db.m_recipes.Count} recipes; ZNetScene: {scene.m_prefabs.Count(prefab => prefab.GetComponent<Piece>() != null)} pieces");
            Console.WriteLine("   Trophy_TF1Clownfish costs " + string.Join(", ", trophy.m_resources.Select(resource => $"{resource.m_amount} {resource.m_resItem.name}")));
            foreach (var station in stations)
            {
                // First throws if no recipe uses this station; the match compares GameObjects, so
                // the recipe must point at the very prefab made by Station, not one of the same
                // name.
                var recipe = db.m_recipes.First(made => made.m_craftingStation.gameObject == station);
                Console.WriteLine($"   {recipe.name}: 1 {recipe.m_resources[0].m_resItem.name} gives {recipe.m_amount} {recipe.m_item.name}");
            }

            Console.WriteLine("3. thefisher_add starts: " + string.Join(" | ", Upgrade.Run("thefisher_add")));

            var tank = Tank("TF1Clownfish", "TF1Bluetang", "TF2Boba");
            StandInEngine.Frame();
            Console.WriteLine("4. Tank placed. Hover text:\n" + tank.GetHoverText());

            var player = new GameObject("Player").AddComponent<Humanoid>();
            Console.WriteLine("5. The player uses items on the tank:");
            foreach (var itemName in itemNames)
            {
                var prefab = db.GetItemPrefab(itemName);
                // Names that ObjectDB doesn't know give null and are reported and skipped, so
                // UseItem only ever gets items with a prefab.
                if (prefab == null)
                {
                    Console.WriteLine($"   {itemName}: unknown item, skipped");
                    continue;
                }
                var item = new ItemDrop.ItemData { m_dropPrefab = prefab };
                player.GetInventory().AddItem(item);
                tank.UseItem(player, item);
                Console.WriteLine($"   {itemName}: {player.m_shownMessages.Last()}");
            }

            StandInEngine.Run(1f);
            tank.Interact(player, false, false);
            Console.WriteLine("6. The player feeds the fish: " + player.m_shownMessages.Last());
            // Time after feeding is 4 s here and 11.5 s more below, so the last check comes 4 +
            // 11.5 = 15.5 s after the fish were fed.
            StandInEngine.Run(4f);
            foreach (var fish in tank.GetComponentsInChildren<AquariumFish>(false))
                Console.WriteLine($"   after 4 s, {fish.name} is {Vector3.Distance(fish.transform.position, tank.foodEffect.transform.position):F2} from the food");
            StandInEngine.Run(11.5f);
            Console.WriteLine("   after 15.5 s, the food is " + (tank.foodEffect.activeSelf ? "still shown" : "hidden"));

            // ConfigFile writes the file on every Bind and Save, so the file read below holds the
            // entries bound so far.
            StandInEngine.Destroy(loader);
            // This must be the plug-in's GUID plus .cfg, the path the BaseUnityPlugin constructor
            // gives its ConfigFile.
            string configFile = Path.Combine(Paths.ConfigPath, "quaririx.TheFisher.cfg");
            Console.WriteLine($"7. Game exited; config saved to {configFile}:\n" + File.ReadAllText(configFile));
        }

        /// <summary>
        /// The TheFisherTank_v1 piece as its prefab in the asset bundle holds it: a ZNetView and
        /// AquariumManager, a trigger box named ColliderArea, the food, and fish named after fish items.
        /// </summary>
        internal static AquariumManager Tank(params string[] fishNames)
        {
            var root = new GameObject("TheFisherTank_v1");
            // The root stays inactive while its parts are added, so when it is activated below the
            // AquariumManager wakes with the trigger box, food and fish in place and foodEffect
            // already set.
            root.SetActive(false);
            root.AddComponent<ZNetView>();
            var tank = root.AddComponent<AquariumManager>();
            var area = Child(root, "ColliderArea").AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(4f, 2f, 2f);
            tank.foodEffect = Child(root, "Food");
            // The box spans y from -1 to 1 (half of its height 2), so food at y = 0.9 sits inside
            // it, 0.1 below the top face.
            tank.foodEffect.transform.localPosition = new Vector3(0f, 0.9f, 0f);
            foreach (var fishName in fishNames)
                Child(root, fishName).AddComponent<AquariumFish>();
            root.SetActive(true);
            return tank;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>Sets the component's fields while its object is inactive, then wakes it, as a scene loads.</summary>
        internal static T Wake<T>(Action<T> setUp) where T : Component, new()
        {
            var gameObject = new GameObject(typeof(T).Name);
            gameObject.SetActive(false);
            var component = gameObject.AddComponent<T>();
            setUp(component);
            gameObject.SetActive(true);
            return component;
        }

        internal static GameObject Item(string name)
        {
            var prefab = new GameObject(name);
            prefab.AddComponent<ItemDrop>().m_itemData.m_dropPrefab = prefab;
            return prefab;
        }

        internal static GameObject Station(string name)
        {
            var prefab = new GameObject(name);
            prefab.AddComponent<CraftingStation>();
            return prefab;
        }
    }
}

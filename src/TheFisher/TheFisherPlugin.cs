/*
 * Registers a Valheim fishing content pack through BepInEx. Awake loads translations and sets up
 * one server-locked config entry. It then builds items, pickable and effect prefabs, four world
 * locations, and trophy and tank build pieces, all from the same asset bundle. After that it
 * starts a file watcher and applies Harmony patches. Start, which Unity runs after Awake, adds two
 * world-upgrade commands that add or remove the four locations by the names Awake gave them. The
 * config helpers bind each entry with BepInEx and register it with ServerSync, and two static
 * helpers count world objects by prefab hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using JetBrains.Annotations;
using ServerSync;
using UnityEngine;
using UnityEngine.Rendering;
using HarmonyLib;
using ItemManager;
using LocalizationManager;
using LocationManager;
using PieceManager;
using UpgradeWorld;
using UnityEngine.SceneManagement;
using BepInEx.Bootstrap;
using System.Reflection;

namespace TheFisher
{
    /// <summary>
    /// The GUID, name and version given here identify the plugin to BepInEx. BepInEx also names the
    /// plugin's Config file after the GUID, which is why ConfigFileName below is built from the
    /// same constant.
    /// </summary>
    [BepInPlugin(ModGUID, ModName, ModVersion)]
    public class TheFisherPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// ModName also serves as the log source name, the ConfigSync display name and the
        /// build-piece category for every piece registered in Awake.
        /// </summary>
        internal const string ModName = "TheFisher";
        /// <summary>
        /// ServerSync compares this value between peers, because the ConfigSync field below uses it
        /// for both CurrentVersion and MinimumRequiredVersion.
        /// </summary>
        internal const string ModVersion = "0.3.5";
        internal const string Author = "quaririx";
        /// <summary>
        /// Author and ModName joined by a dot. The same string keys the Harmony instance, the
        /// ConfigSync instance and the config file name.
        /// </summary>
        private const string ModGUID = Author + "." + ModName;
        /// <summary>
        /// Matches the file BepInEx creates for this plugin's Config. The watcher and the existence
        /// check in ReadConfigValues therefore look at the same file that Config.Reload reads.
        /// </summary>
        private static string ConfigFileName = ModGUID + ".cfg";
        /// <summary>
        /// Full path of the config file: the BepInEx config folder, the platform's separator, then
        /// ConfigFileName. ReadConfigValues checks this path before every reload.
        /// </summary>
        private static string ConfigFileFullPath = BepInEx.Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
        /// <summary>
        /// One shared log source for the plugin; ReadConfigValues writes its debug and error
        /// messages here.
        /// </summary>
        public static readonly ManualLogSource TheFisherLogger =
            BepInEx.Logging.Logger.CreateLogSource(ModName);

        /// <summary>
        /// MinimumRequiredVersion equals CurrentVersion, so ServerSync accepts no peer reporting a
        /// version older than this one, and raising ModVersion makes older installs incompatible.
        /// Every entry created through config() is added to this instance.
        /// </summary>
        private static readonly ConfigSync ConfigSync = new(ModGUID)
            { DisplayName = ModName, CurrentVersion = ModVersion, MinimumRequiredVersion = ModVersion };
        /// <summary>
        /// Created with the GUID so its patches are grouped under that id. Awake calls PatchAll on
        /// it only after every item, location and piece has been registered.
        /// </summary>
        private readonly Harmony _harmony = new(ModGUID);
        /// <summary>
        /// A public field on a MonoBehaviour, which Unity can serialize. The null-forgiving
        /// initializer only silences nullable warnings; the field still starts as null.
        /// </summary>
        [UsedImplicitly] public Texture2D tex = null!;



        /// <summary>
        /// Unity calls Start after Awake, so the locations named in these commands are already
        /// registered when the commands are added. Both commands list the same four names as the
        /// Location objects built in Awake, so renaming a location means updating these strings
        /// too.
        /// </summary>
        public void Start()
        {
            
            // The first argument is the command name, the second its description, and the array
            // holds the command line it runs. "locations_add" with the four names places the
            // locations into areas generated before they existed.
            Upgrade.Register(
            "thefisher_add",
            "Adds TheFisher localizations to already explored areas.",
            new[]
                {
                    "locations_add Spawn1_TheFisher, Spawn2_TheFisher, Spawn3_TheFisher, Spawn4_TheFisher start"
                });
            // Mirror of the add command: "locations_remove" with the same four names takes those
            // locations out of the map again.
            Upgrade.Register(
            "thefisher_remove",
            "Remove all TheFisher localizations to the map.",
            new[]
                {
                    "locations_remove Spawn1_TheFisher, Spawn2_TheFisher, Spawn3_TheFisher, Spawn4_TheFisher start"
                });
        }
        
        /// <summary>
        /// Thin wrapper so that Awake can load translations as its very first step, before any
        /// item, location or piece that shows translated text exists.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        private void CarregarLocalizacoes()
        {
            Localizer.Load();
        }

        /// <summary>
        /// Order matters here. Translations load first and the locking config entry is bound and
        /// registered next. Assets are then created from the bundle, and the watcher and Harmony
        /// patches come last. The Item, Location and BuildPiece constructors register with their
        /// managers, so the locals are kept only to set properties and are not read afterwards.
        /// </summary>
        public void Awake()
        {

            CarregarLocalizacoes();
            HarmonyLibs.HarmonyCore.Instance.Init(ModName);
            HarmonyLibs.HarmonyCore.Instance.Ciano("Quaririx Mods");
            HarmonyLibs.HarmonyCore.Instance.Verde("Download more mods at quaririx.com");
            // Binds "General / Force Server Config" with default true and synchronizedSetting
            // true. Through the helper's suffix, its stored description becomes "Force Server
            // Config [Synced with Server]".
            _serverConfigLocked = config("General", "Force Server Config", true, "Force Server Config", true);
            // Makes this entry ServerSync's lock. While the server's value is true, clients use
            // the server's values for synced entries instead of their own local edits.
            ConfigSync.AddLockingConfigEntry(_serverConfigLocked);
            // Each Item loads the prefab of that name from the "mar_fishs" bundle.
            // Configurability.Disabled stops ItemManager from generating config entries for the
            // item, so its recipe and stats stay as defined in the bundle. The numbers in the
            // local names are not used anywhere else.
            Item Item1 = new Item("mar_fishs", "TF1Amberjack");
            Item1.Configurable = Configurability.Disabled;
            Item Item2 = new Item("mar_fishs", "TF1BlackSpotted");
            Item2.Configurable = Configurability.Disabled;
            Item Item3 = new Item("mar_fishs", "TF1WhiteMullet");
            Item3.Configurable = Configurability.Disabled;
            Item Item4 = new Item("mar_fishs", "TF1YellowBoxfish");
            Item4.Configurable = Configurability.Disabled;
            Item Item5 = new Item("mar_fishs", "TF1Turtle");
            Item5.Configurable = Configurability.Disabled;
            Item Item6 = new Item("mar_fishs", "TF1PicassoTriggerfish");
            Item6.Configurable = Configurability.Disabled;
            Item Item7 = new Item("mar_fishs", "TF1Purplefish");
            Item7.Configurable = Configurability.Disabled;
            Item Item8 = new Item("mar_fishs", "TF1Lionfish");
            Item8.Configurable = Configurability.Disabled;
            Item Item9 = new Item("mar_fishs", "TF1Clownfish");
            Item9.Configurable = Configurability.Disabled;
            Item Item10 = new Item("mar_fishs", "TF1Foureyebutterflyfish");
            Item10.Configurable = Configurability.Disabled;
            Item Item11 = new Item("mar_fishs", "TF1Bluetang");
            Item11.Configurable = Configurability.Disabled;
            Item Item12 = new Item("mar_fishs", "TF1Rainbowcichlid");
            Item12.Configurable = Configurability.Disabled;
            Item Item13 = new Item("mar_fishs", "TF1Trumpetfish");
            Item13.Configurable = Configurability.Disabled;
            // Second group of fish items, with the TF2 prefix, set up exactly like the TF1 group
            // above.
            Item Item20 = new Item("mar_fishs", "TF2Boba");
            Item20.Configurable = Configurability.Disabled;
            Item Item21 = new Item("mar_fishs", "TF2BrownTrout");
            Item21.Configurable = Configurability.Disabled;
            Item Item22 = new Item("mar_fishs", "TF2Butterflyfish");
            Item22.Configurable = Configurability.Disabled;
            Item Item23 = new Item("mar_fishs", "TF2Cuttlefish");
            Item23.Configurable = Configurability.Disabled;
            Item Item24 = new Item("mar_fishs", "TF2EmperorAngelfish");
            Item24.Configurable = Configurability.Disabled;
            Item Item25 = new Item("mar_fishs", "TF2Frontosa");
            Item25.Configurable = Configurability.Disabled;
            Item Item26 = new Item("mar_fishs", "TF2GoldCarp");
            Item26.Configurable = Configurability.Disabled;
            Item Item27 = new Item("mar_fishs", "TF2GoldRedeye");
            Item27.Configurable = Configurability.Disabled;
            Item Item28 = new Item("mar_fishs", "TF2LongearSunfish");
            Item28.Configurable = Configurability.Disabled;
            Item Item29 = new Item("mar_fishs", "TF2MoorishIdol");
            Item29.Configurable = Configurability.Disabled;
            Item Item30 = new Item("mar_fishs", "TF2Nimbochromis");
            Item30.Configurable = Configurability.Disabled;
            Item Item31 = new Item("mar_fishs", "TF2OrangespineUnicornfish");
            Item31.Configurable = Configurability.Disabled;
            Item Item32 = new Item("mar_fishs", "TF2Oreochromis");
            Item32.Configurable = Configurability.Disabled;
            // Third group, with the TF3 prefix. These item names reappear as the third ingredient
            // of the TF3 trophy pieces further down.
            Item Item61 = new Item("mar_fishs", "TF3AtlanticCod");
            Item61.Configurable = Configurability.Disabled;
            Item Item62 = new Item("mar_fishs", "TF3Barracuda");
            Item62.Configurable = Configurability.Disabled;
            Item Item63 = new Item("mar_fishs", "TF3BlueMarlin");
            Item63.Configurable = Configurability.Disabled;
            Item Item64 = new Item("mar_fishs", "TF3Cobia");
            Item64.Configurable = Configurability.Disabled;
            Item Item65 = new Item("mar_fishs", "TF3Corvina");
            Item65.Configurable = Configurability.Disabled;
            Item Item66 = new Item("mar_fishs", "TF3GiantSeaBass");
            Item66.Configurable = Configurability.Disabled;
            Item Item67 = new Item("mar_fishs", "TF3GoliathGrouper");
            Item67.Configurable = Configurability.Disabled;
            Item Item68 = new Item("mar_fishs", "TF3MahiMahi");
            Item68.Configurable = Configurability.Disabled;
            Item Item69 = new Item("mar_fishs", "TF3Stingray");
            Item69.Configurable = Configurability.Disabled;
            Item Item70 = new Item("mar_fishs", "TF3Xip");
            Item70.Configurable = Configurability.Disabled;
            Item Item71 = new Item("mar_fishs", "TF3YellowfinTuna");
            Item71.Configurable = Configurability.Disabled;
            // Each of the seven starfish colors has a pickable prefab, registered just before the
            // item it matches. Names are looked up in the bundle exactly as written, case
            // included, so each string has to keep the spelling the bundle uses.
            PrefabManager.RegisterPrefab("mar_fishs", "PickStarfishblack");
            Item Item80 = new Item("mar_fishs", "TF3Starfishblack");
            Item80.Configurable = Configurability.Disabled;
            PrefabManager.RegisterPrefab("mar_fishs", "PickStarfishblue");
            Item Item81 = new Item("mar_fishs", "TF3Starfishblue");
            Item81.Configurable = Configurability.Disabled;
            PrefabManager.RegisterPrefab("mar_fishs", "PickStarfishgreen");
            Item Item82 = new Item("mar_fishs", "TF3Starfishgreen");
            Item82.Configurable = Configurability.Disabled;
            PrefabManager.RegisterPrefab("mar_fishs", "PickStarfishOrange");
            Item Item83 = new Item("mar_fishs", "TF3Starfishorange");
            Item83.Configurable = Configurability.Disabled;
            PrefabManager.RegisterPrefab("mar_fishs", "PickStarfishpurple");
            Item Item84 = new Item("mar_fishs", "TF3Starfishpurple");
            Item84.Configurable = Configurability.Disabled;
            PrefabManager.RegisterPrefab("mar_fishs", "PickStarfishred");
            Item Item85 = new Item("mar_fishs", "TF3Starfishred");
            Item85.Configurable = Configurability.Disabled;
            PrefabManager.RegisterPrefab("mar_fishs", "PickStarfishwhite");
            Item Item86 = new Item("mar_fishs", "TF3Starfishwhite");
            Item86.Configurable = Configurability.Disabled;
            // The crab follows the same pickable-plus-item pattern. It is the one item set to
            // Configurability.Stats, so ItemManager generates stat entries for it, while every
            // other item in this method stays at Disabled.
            PrefabManager.RegisterPrefab("mar_fishs", "TFPickableCrab");
            Item Item87 = new Item("mar_fishs", "TFCrab");
            Item87.Configurable = Configurability.Stats;
            // All four locations share the same bundle, coral icon, random rotation, Count of 80
            // and Unique false. ShowIcon.Never keeps the icon off the map. SpawnDistance is
            // measured from the world center, and the negative SpawnAltitude ranges put the
            // locations below water level. This one spawns in Meadows, 80 to 7500 units out, at
            // altitude -4 to -2, with at least 100 units between members of its group.
            LocationManager.Location Spawn1 = new LocationManager.Location("mar_fishs", "Spawn1_TheFisher")
            {
                MapIcon = "IcoTheFisherCoral.png",
                ShowMapIcon = LocationManager.ShowIcon.Never,
                Biome = Heightmap.Biome.Meadows,
                SpawnArea = Heightmap.BiomeArea.Everything,
                Rotation = LocationManager.Rotation.Random,
                SpawnDistance = new LocationManager.Range(80f, 7500f),
                SpawnAltitude = new LocationManager.Range(-4f, -2f),
                MinimumDistanceFromGroup = 100,
                Count = 80,
                Unique = false,
            };
            // Same shape as Spawn1 but in the Plains, starting farther out: 400 to 8500 units from
            // the center, with the same -4 to -2 altitude and 100-unit spacing.
            LocationManager.Location Spawn2 = new LocationManager.Location("mar_fishs", "Spawn2_TheFisher")
            {
                MapIcon = "IcoTheFisherCoral.png",
                ShowMapIcon = LocationManager.ShowIcon.Never,
                Biome = Heightmap.Biome.Plains,
                SpawnArea = Heightmap.BiomeArea.Everything,
                Rotation = LocationManager.Rotation.Random,
                SpawnDistance = new LocationManager.Range(400f, 8500f),
                SpawnAltitude = new LocationManager.Range(-4f, -2f),
                MinimumDistanceFromGroup = 100,
                Count = 80,
                Unique = false,
            };
            // The only Ocean location and the only one with SnapToWater set, so it is aligned to
            // the water surface. Its altitude range of -100 to -1 lets it appear over much deeper
            // ground than the other three, anywhere from 40 to 9500 units from the center.
            LocationManager.Location Spawn3 = new LocationManager.Location("mar_fishs", "Spawn3_TheFisher")
            {
                MapIcon = "IcoTheFisherCoral.png",
                ShowMapIcon = LocationManager.ShowIcon.Never,
                Biome = Heightmap.Biome.Ocean,
                SpawnArea = Heightmap.BiomeArea.Everything,
                Rotation = LocationManager.Rotation.Random,
                SnapToWater = true,
                SpawnDistance = new LocationManager.Range(40f, 9500f),
                SpawnAltitude = new LocationManager.Range(-100f, -1f),
                MinimumDistanceFromGroup = 100,
                Count = 80,
                Unique = false,
            };
            // A second Meadows location overlapping Spawn1's biome, but restricted to shallower
            // ground at -2 to -1. It starts closer, at 40 units, and lets its members sit 80 units
            // apart instead of 100.
            LocationManager.Location Spawn4 = new LocationManager.Location("mar_fishs", "Spawn4_TheFisher")
            {
                MapIcon = "IcoTheFisherCoral.png",
                ShowMapIcon = LocationManager.ShowIcon.Never,
                Biome = Heightmap.Biome.Meadows,
                SpawnArea = Heightmap.BiomeArea.Everything,
                Rotation = LocationManager.Rotation.Random,
                SpawnDistance = new LocationManager.Range(40f, 7500f),
                SpawnAltitude = new LocationManager.Range(-2f, -1f),
                MinimumDistanceFromGroup = 80,
                Count = 80,
                Unique = false,
            };
            // Every trophy piece follows this pattern: category ModName so it appears in its own
            // build tab, built at the Workbench, costing 4 Wood, 4 Resin and one matching fish.
            // The third argument of RequiredItems.Add is the recover flag, so materials come back
            // when the piece is deconstructed. The fish name must equal an item name registered
            // above.
            PieceManager.BuildPiece TFTwoPd1 = new PieceManager.BuildPiece("mar_fishs", "Trophy_Amberjack");
            TFTwoPd1.Category.Set(ModName);
            TFTwoPd1.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd1.RequiredItems.Add("Wood", 4, true);
            TFTwoPd1.RequiredItems.Add("Resin", 4, true);
            TFTwoPd1.RequiredItems.Add("TF1Amberjack", 1, true);
            // There are two turtle trophy variants, this one and Trophy_SeaTurtle2 below. Both
            // take the same TF1Turtle item, so a single turtle can go into either piece.
            PieceManager.BuildPiece TFTwoPd2 = new PieceManager.BuildPiece("mar_fishs", "Trophy_SeaTurtle1");
            TFTwoPd2.Category.Set(ModName);
            TFTwoPd2.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd2.RequiredItems.Add("Wood", 4, true);
            TFTwoPd2.RequiredItems.Add("Resin", 4, true);
            TFTwoPd2.RequiredItems.Add("TF1Turtle", 1, true);
            PieceManager.BuildPiece TFTwoPd3 = new PieceManager.BuildPiece("mar_fishs", "Trophy_SeaTurtle2");
            TFTwoPd3.Category.Set(ModName);
            TFTwoPd3.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd3.RequiredItems.Add("Wood", 4, true);
            TFTwoPd3.RequiredItems.Add("Resin", 4, true);
            TFTwoPd3.RequiredItems.Add("TF1Turtle", 1, true);
            // The piece name must match the piece prefab in the bundle, while the third
            // requirement must match the item name registered earlier in Awake. The two strings
            // differ in letter case, and each has to keep its own spelling.
            PieceManager.BuildPiece TFTwoPd4 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1PicassoTriggerFish");
            TFTwoPd4.Category.Set(ModName);
            TFTwoPd4.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd4.RequiredItems.Add("Wood", 4, true);
            TFTwoPd4.RequiredItems.Add("Resin", 4, true);
            TFTwoPd4.RequiredItems.Add("TF1PicassoTriggerfish", 1, true);
            PieceManager.BuildPiece TFTwoPd5 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1BlackSpotted");
            TFTwoPd5.Category.Set(ModName);
            TFTwoPd5.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd5.RequiredItems.Add("Wood", 4, true);
            TFTwoPd5.RequiredItems.Add("Resin", 4, true);
            TFTwoPd5.RequiredItems.Add("TF1BlackSpotted", 1, true);
            PieceManager.BuildPiece TFTwoPd6 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Bluetang");
            TFTwoPd6.Category.Set(ModName);
            TFTwoPd6.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd6.RequiredItems.Add("Wood", 4, true);
            TFTwoPd6.RequiredItems.Add("Resin", 4, true);
            TFTwoPd6.RequiredItems.Add("TF1Bluetang", 1, true);
            PieceManager.BuildPiece TFTwoPd7 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Clownfish");
            TFTwoPd7.Category.Set(ModName);
            TFTwoPd7.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd7.RequiredItems.Add("Wood", 4, true);
            TFTwoPd7.RequiredItems.Add("Resin", 4, true);
            TFTwoPd7.RequiredItems.Add("TF1Clownfish", 1, true);
            PieceManager.BuildPiece TFTwoPd8 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Foureyebutterflyfish");
            TFTwoPd8.Category.Set(ModName);
            TFTwoPd8.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd8.RequiredItems.Add("Wood", 4, true);
            TFTwoPd8.RequiredItems.Add("Resin", 4, true);
            TFTwoPd8.RequiredItems.Add("TF1Foureyebutterflyfish", 1, true);
            PieceManager.BuildPiece TFTwoPd9 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Lionfish");
            TFTwoPd9.Category.Set(ModName);
            TFTwoPd9.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd9.RequiredItems.Add("Wood", 4, true);
            TFTwoPd9.RequiredItems.Add("Resin", 4, true);
            TFTwoPd9.RequiredItems.Add("TF1Lionfish", 1, true);
            PieceManager.BuildPiece TFTwoPd10 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Purplefish");
            TFTwoPd10.Category.Set(ModName);
            TFTwoPd10.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd10.RequiredItems.Add("Wood", 4, true);
            TFTwoPd10.RequiredItems.Add("Resin", 4, true);
            TFTwoPd10.RequiredItems.Add("TF1Purplefish", 1, true);
            PieceManager.BuildPiece TFTwoPd11 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Rainbowcichlid");
            TFTwoPd11.Category.Set(ModName);
            TFTwoPd11.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd11.RequiredItems.Add("Wood", 4, true);
            TFTwoPd11.RequiredItems.Add("Resin", 4, true);
            TFTwoPd11.RequiredItems.Add("TF1Rainbowcichlid", 1, true);
            PieceManager.BuildPiece TFTwoPd12 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Trumpetfish");
            TFTwoPd12.Category.Set(ModName);
            TFTwoPd12.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd12.RequiredItems.Add("Wood", 4, true);
            TFTwoPd12.RequiredItems.Add("Resin", 4, true);
            TFTwoPd12.RequiredItems.Add("TF1Trumpetfish", 1, true);
            PieceManager.BuildPiece TFTwoPd13 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1WhiteMullet");
            TFTwoPd13.Category.Set(ModName);
            TFTwoPd13.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd13.RequiredItems.Add("Wood", 4, true);
            TFTwoPd13.RequiredItems.Add("Resin", 4, true);
            TFTwoPd13.RequiredItems.Add("TF1WhiteMullet", 1, true);
            PieceManager.BuildPiece TFTwoPd14 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1YellowBoxfish");
            TFTwoPd14.Category.Set(ModName);
            TFTwoPd14.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd14.RequiredItems.Add("Wood", 4, true);
            TFTwoPd14.RequiredItems.Add("Resin", 4, true);
            TFTwoPd14.RequiredItems.Add("TF1YellowBoxfish", 1, true);
            // The TF2 fish trophies start here, with the same 4 Wood, 4 Resin and one-fish cost.
            PieceManager.BuildPiece TFTwoPd15 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Boba");
            TFTwoPd15.Category.Set(ModName);
            TFTwoPd15.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd15.RequiredItems.Add("Wood", 4, true);
            TFTwoPd15.RequiredItems.Add("Resin", 4, true);
            TFTwoPd15.RequiredItems.Add("TF2Boba", 1, true);
            PieceManager.BuildPiece TFTwoPd16 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2BrownTrout");
            TFTwoPd16.Category.Set(ModName);
            TFTwoPd16.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd16.RequiredItems.Add("Wood", 4, true);
            TFTwoPd16.RequiredItems.Add("Resin", 4, true);
            TFTwoPd16.RequiredItems.Add("TF2BrownTrout", 1, true);
            PieceManager.BuildPiece TFTwoPd17 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Butterflyfish");
            TFTwoPd17.Category.Set(ModName);
            TFTwoPd17.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd17.RequiredItems.Add("Wood", 4, true);
            TFTwoPd17.RequiredItems.Add("Resin", 4, true);
            TFTwoPd17.RequiredItems.Add("TF2Butterflyfish", 1, true);
            PieceManager.BuildPiece TFTwoPd18 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Cuttlefish");
            TFTwoPd18.Category.Set(ModName);
            TFTwoPd18.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd18.RequiredItems.Add("Wood", 4, true);
            TFTwoPd18.RequiredItems.Add("Resin", 4, true);
            TFTwoPd18.RequiredItems.Add("TF2Cuttlefish", 1, true);
            PieceManager.BuildPiece TFTwoPd19 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2EmperorAngelfish");
            TFTwoPd19.Category.Set(ModName);
            TFTwoPd19.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd19.RequiredItems.Add("Wood", 4, true);
            TFTwoPd19.RequiredItems.Add("Resin", 4, true);
            TFTwoPd19.RequiredItems.Add("TF2EmperorAngelfish", 1, true);
            PieceManager.BuildPiece TFTwoPd20 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Frontosa");
            TFTwoPd20.Category.Set(ModName);
            TFTwoPd20.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd20.RequiredItems.Add("Wood", 4, true);
            TFTwoPd20.RequiredItems.Add("Resin", 4, true);
            TFTwoPd20.RequiredItems.Add("TF2Frontosa", 1, true);
            PieceManager.BuildPiece TFTwoPd21 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2GoldCarp");
            TFTwoPd21.Category.Set(ModName);
            TFTwoPd21.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd21.RequiredItems.Add("Wood", 4, true);
            TFTwoPd21.RequiredItems.Add("Resin", 4, true);
            TFTwoPd21.RequiredItems.Add("TF2GoldCarp", 1, true);
            PieceManager.BuildPiece TFTwoPd22 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2GoldRedeye");
            TFTwoPd22.Category.Set(ModName);
            TFTwoPd22.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd22.RequiredItems.Add("Wood", 4, true);
            TFTwoPd22.RequiredItems.Add("Resin", 4, true);
            TFTwoPd22.RequiredItems.Add("TF2GoldRedeye", 1, true);
            PieceManager.BuildPiece TFTwoPd23 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2LongearSunfish");
            TFTwoPd23.Category.Set(ModName);
            TFTwoPd23.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd23.RequiredItems.Add("Wood", 4, true);
            TFTwoPd23.RequiredItems.Add("Resin", 4, true);
            TFTwoPd23.RequiredItems.Add("TF2LongearSunfish", 1, true);
            PieceManager.BuildPiece TFTwoPd24 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2MoorishIdol");
            TFTwoPd24.Category.Set(ModName);
            TFTwoPd24.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd24.RequiredItems.Add("Wood", 4, true);
            TFTwoPd24.RequiredItems.Add("Resin", 4, true);
            TFTwoPd24.RequiredItems.Add("TF2MoorishIdol", 1, true);
            PieceManager.BuildPiece TFTwoPd25 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Nimbochromis");
            TFTwoPd25.Category.Set(ModName);
            TFTwoPd25.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd25.RequiredItems.Add("Wood", 4, true);
            TFTwoPd25.RequiredItems.Add("Resin", 4, true);
            TFTwoPd25.RequiredItems.Add("TF2Nimbochromis", 1, true);
            PieceManager.BuildPiece TFTwoPd26 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2OrangespineUnicornfish");
            TFTwoPd26.Category.Set(ModName);
            TFTwoPd26.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd26.RequiredItems.Add("Wood", 4, true);
            TFTwoPd26.RequiredItems.Add("Resin", 4, true);
            TFTwoPd26.RequiredItems.Add("TF2OrangespineUnicornfish", 1, true);
            PieceManager.BuildPiece TFTwoPd27 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Oreochromis");
            TFTwoPd27.Category.Set(ModName);
            TFTwoPd27.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd27.RequiredItems.Add("Wood", 4, true);
            TFTwoPd27.RequiredItems.Add("Resin", 4, true);
            TFTwoPd27.RequiredItems.Add("TF2Oreochromis", 1, true);
            // The TF3 trophies, with the same cost pattern, each using the TF3 item of the
            // matching name.
            PieceManager.BuildPiece TFTwoPd28 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3AtlanticCod");
            TFTwoPd28.Category.Set(ModName);
            TFTwoPd28.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd28.RequiredItems.Add("Wood", 4, true);
            TFTwoPd28.RequiredItems.Add("Resin", 4, true);
            TFTwoPd28.RequiredItems.Add("TF3AtlanticCod", 1, true);
            PieceManager.BuildPiece TFTwoPd29 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Barracuda");
            TFTwoPd29.Category.Set(ModName);
            TFTwoPd29.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd29.RequiredItems.Add("Wood", 4, true);
            TFTwoPd29.RequiredItems.Add("Resin", 4, true);
            TFTwoPd29.RequiredItems.Add("TF3Barracuda", 1, true);
            PieceManager.BuildPiece TFTwoPd30 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3BlueMarlin");
            TFTwoPd30.Category.Set(ModName);
            TFTwoPd30.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd30.RequiredItems.Add("Wood", 4, true);
            TFTwoPd30.RequiredItems.Add("Resin", 4, true);
            TFTwoPd30.RequiredItems.Add("TF3BlueMarlin", 1, true);
            PieceManager.BuildPiece TFTwoPd31 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Cobia");
            TFTwoPd31.Category.Set(ModName);
            TFTwoPd31.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd31.RequiredItems.Add("Wood", 4, true);
            TFTwoPd31.RequiredItems.Add("Resin", 4, true);
            TFTwoPd31.RequiredItems.Add("TF3Cobia", 1, true);
            PieceManager.BuildPiece TFTwoPd32 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Corvina");
            TFTwoPd32.Category.Set(ModName);
            TFTwoPd32.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd32.RequiredItems.Add("Wood", 4, true);
            TFTwoPd32.RequiredItems.Add("Resin", 4, true);
            TFTwoPd32.RequiredItems.Add("TF3Corvina", 1, true);
            PieceManager.BuildPiece TFTwoPd33 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3GiantSeaBass");
            TFTwoPd33.Category.Set(ModName);
            TFTwoPd33.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd33.RequiredItems.Add("Wood", 4, true);
            TFTwoPd33.RequiredItems.Add("Resin", 4, true);
            TFTwoPd33.RequiredItems.Add("TF3GiantSeaBass", 1, true);
            PieceManager.BuildPiece TFTwoPd34 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3GoliathGrouper");
            TFTwoPd34.Category.Set(ModName);
            TFTwoPd34.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd34.RequiredItems.Add("Wood", 4, true);
            TFTwoPd34.RequiredItems.Add("Resin", 4, true);
            TFTwoPd34.RequiredItems.Add("TF3GoliathGrouper", 1, true);
            PieceManager.BuildPiece TFTwoPd35 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3MahiMahi");
            TFTwoPd35.Category.Set(ModName);
            TFTwoPd35.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd35.RequiredItems.Add("Wood", 4, true);
            TFTwoPd35.RequiredItems.Add("Resin", 4, true);
            TFTwoPd35.RequiredItems.Add("TF3MahiMahi", 1, true);
            PieceManager.BuildPiece TFTwoPd36 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Stingray");
            TFTwoPd36.Category.Set(ModName);
            TFTwoPd36.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd36.RequiredItems.Add("Wood", 4, true);
            TFTwoPd36.RequiredItems.Add("Resin", 4, true);
            TFTwoPd36.RequiredItems.Add("TF3Stingray", 1, true);
            PieceManager.BuildPiece TFTwoPd37 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Xip");
            TFTwoPd37.Category.Set(ModName);
            TFTwoPd37.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd37.RequiredItems.Add("Wood", 4, true);
            TFTwoPd37.RequiredItems.Add("Resin", 4, true);
            TFTwoPd37.RequiredItems.Add("TF3Xip", 1, true);
            PieceManager.BuildPiece TFTwoPd38 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3YellowfinTuna");
            TFTwoPd38.Category.Set(ModName);
            TFTwoPd38.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd38.RequiredItems.Add("Wood", 4, true);
            TFTwoPd38.RequiredItems.Add("Resin", 4, true);
            TFTwoPd38.RequiredItems.Add("TF3YellowfinTuna", 1, true);
            // The starfish trophies use piece names without an underscore and with a capitalized
            // color. Their required items keep the lowercase color of the TF3Starfish items
            // registered above.
            PieceManager.BuildPiece TFTwoPd39 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishBlack");
            TFTwoPd39.Category.Set(ModName);
            TFTwoPd39.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd39.RequiredItems.Add("Wood", 4, true);
            TFTwoPd39.RequiredItems.Add("Resin", 4, true);
            TFTwoPd39.RequiredItems.Add("TF3Starfishblack", 1, true);
            PieceManager.BuildPiece TFTwoPd40 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishBlue");
            TFTwoPd40.Category.Set(ModName);
            TFTwoPd40.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd40.RequiredItems.Add("Wood", 4, true);
            TFTwoPd40.RequiredItems.Add("Resin", 4, true);
            TFTwoPd40.RequiredItems.Add("TF3Starfishblue", 1, true);
            PieceManager.BuildPiece TFTwoPd41 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishGreen");
            TFTwoPd41.Category.Set(ModName);
            TFTwoPd41.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd41.RequiredItems.Add("Wood", 4, true);
            TFTwoPd41.RequiredItems.Add("Resin", 4, true);
            TFTwoPd41.RequiredItems.Add("TF3Starfishgreen", 1, true);
            PieceManager.BuildPiece TFTwoPd42 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishOrange");
            TFTwoPd42.Category.Set(ModName);
            TFTwoPd42.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd42.RequiredItems.Add("Wood", 4, true);
            TFTwoPd42.RequiredItems.Add("Resin", 4, true);
            TFTwoPd42.RequiredItems.Add("TF3Starfishorange", 1, true);
            PieceManager.BuildPiece TFTwoPd43 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishPurple");
            TFTwoPd43.Category.Set(ModName);
            TFTwoPd43.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd43.RequiredItems.Add("Wood", 4, true);
            TFTwoPd43.RequiredItems.Add("Resin", 4, true);
            TFTwoPd43.RequiredItems.Add("TF3Starfishpurple", 1, true);
            PieceManager.BuildPiece TFTwoPd44 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishRed");
            TFTwoPd44.Category.Set(ModName);
            TFTwoPd44.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd44.RequiredItems.Add("Wood", 4, true);
            TFTwoPd44.RequiredItems.Add("Resin", 4, true);
            TFTwoPd44.RequiredItems.Add("TF3Starfishred", 1, true);
            PieceManager.BuildPiece TFTwoPd45 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishWhite");
            TFTwoPd45.Category.Set(ModName);
            TFTwoPd45.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFTwoPd45.RequiredItems.Add("Wood", 4, true);
            TFTwoPd45.RequiredItems.Add("Resin", 4, true);
            TFTwoPd45.RequiredItems.Add("TF3Starfishwhite", 1, true);
            // The two tanks are the only pieces here not tied to a fish. Each costs 40 FineWood,
            // 10 Resin and 10 Crystal, all recovered on deconstruction, and they share the ModName
            // tab and the Workbench with the trophies.
            PieceManager.BuildPiece TFThreePd1 = new PieceManager.BuildPiece("mar_fishs", "TheFisherTank_v1");
            TFThreePd1.Category.Set(ModName);
            TFThreePd1.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFThreePd1.RequiredItems.Add("FineWood", 40, true);
            TFThreePd1.RequiredItems.Add("Resin", 10, true);
            TFThreePd1.RequiredItems.Add("Crystal", 10, true);
            PieceManager.BuildPiece TFThreePd2 = new PieceManager.BuildPiece("mar_fishs", "TheFisherTank_v2");
            TFThreePd2.Category.Set(ModName);
            TFThreePd2.Crafting.Set(PieceManager.CraftingTable.Workbench);
            TFThreePd2.RequiredItems.Add("FineWood", 40, true);
            TFThreePd2.RequiredItems.Add("Resin", 10, true);
            TFThreePd2.RequiredItems.Add("Crystal", 10, true);
            // Sound and visual effect prefabs from the same bundle, registered through
            // PrefabManager in the same way as the pickable prefabs above.
            PrefabManager.RegisterPrefab("mar_fishs", "sfx_build_hammer_wood_thefisher");
            PrefabManager.RegisterPrefab("mar_fishs", "sfx_crow_death_thefisher");
            PrefabManager.RegisterPrefab("mar_fishs", "sfx_wood_destroyed_thefisher");
            PrefabManager.RegisterPrefab("mar_fishs", "vfx_crow_death_thefisher");
            PrefabManager.RegisterPrefab("mar_fishs", "vfx_Place_wood_thefisher");
            PrefabManager.RegisterPrefab("mar_fishs", "vfx_SawDust_thefisher");
            PrefabManager.RegisterPrefab("mar_fishs", "vfx_spawnfish");
            PrefabManager.RegisterPrefab("mar_fishs", "sfx_pickable_pick_thefisher");
            PrefabManager.RegisterPrefab("mar_fishs", "vfx_pickable_pick_thefisher");
            // The watcher starts only after the locking entry has been bound, so a reload caused
            // by an edit finds that entry already in place.
            SetupWatcher();
            // PatchAll scans this assembly for Harmony patch classes and applies them. It runs
            // last, after every registration call in this method has returned.
            _harmony.PatchAll();
        }

        /// <summary>
        /// Writes the current config values back to the .cfg file when the plugin object is
        /// destroyed. That write changes the watched file, so the watcher may raise
        /// ReadConfigValues one more time.
        /// </summary>
        [UsedImplicitly]
        private void OnDestroy()
        {
            Config.Save();
        }
        /// <summary>
        /// Watches only ConfigFileName inside the BepInEx config folder. Changes, creations and
        /// renames trigger a reload; deletion does not.
        /// </summary>
        private void SetupWatcher()
        {
            FileSystemWatcher watcher = new FileSystemWatcher(BepInEx.Paths.ConfigPath, ConfigFileName);
            watcher.Changed += ReadConfigValues;
            watcher.Created += ReadConfigValues;
            watcher.Renamed += ReadConfigValues;
            watcher.IncludeSubdirectories = true;
            // Routes events through BepInEx's synchronizing object, so ReadConfigValues runs on
            // Unity's main thread instead of the watcher's own thread, which keeps config reloads
            // from running alongside game code that reads the same entries.
            watcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
            // No events are raised until this is set, which is why it comes after the handlers and
            // the synchronizing object are assigned.
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Runs for every watcher event. If the file is missing at that moment, it returns without
        /// doing anything. Otherwise the whole file is reloaded, and any exception is caught and
        /// reported as two error lines instead of propagating to the caller.
        /// </summary>
        private void ReadConfigValues(object sender, FileSystemEventArgs e)
        {
            // Guards against events raised while the file is absent, so Reload is only attempted
            // when there is a file to read.
            if (!File.Exists(ConfigFileFullPath)) return;
            try
            {
                // Logged at debug level so routine reloads stay out of the normal log output.
                TheFisherLogger.LogDebug("ReadConfigValues called");
                // Rereads every entry bound to this plugin's Config from the file, including the
                // server lock entry.
                Config.Reload();
            }
            catch
            {
                // Only these two lines naming the config file are written; the caught exception
                // itself is not logged.
                TheFisherLogger.LogError($"There was an issue loading your {ConfigFileName}");
                TheFisherLogger.LogError("Please check your config entries for spelling and format!");
            }
        }

        #region ConfigOptions

        /// <summary>
        /// Holds the locking entry bound in Awake. The null-forgiving initializer covers the time
        /// before Awake assigns it.
        /// </summary>
        private static ConfigEntry<bool> _serverConfigLocked = null!;

        /// <summary>
        /// Follows the configuration manager's convention of reading fields by name from tag
        /// objects. An instance placed in a ConfigDescription's tags with Browsable false hides
        /// that entry from the manager's UI.
        /// </summary>
        private class ConfigurationManagerAttributes
        {
            [UsedImplicitly] public bool? Browsable = false;
        }

        /// <summary>
        /// Binds one entry and registers it with ServerSync. The description gets a suffix saying
        /// whether the entry is synced, and acceptable values and tags are copied over unchanged.
        /// For example, description "Speed" with synchronizedSetting false is stored as "Speed [Not
        /// Synced with Server]". The same flag that picks the suffix then sets SynchronizedConfig,
        /// so the text and the sync behavior always agree.
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedSetting = true)
        {
            ConfigDescription extendedDescription =
                new(
                    description.Description +
                    (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
                    description.AcceptableValues, description.Tags);
            // Config.Bind creates the entry with the given default, or returns the existing one
            // for the same section and key. A value already present in the file takes precedence
            // over the default.
            ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

            // Every entry is registered with ConfigSync, even unsynced ones. The flag set on the
            // next line, not the registration, decides whether values are sent between server and
            // clients.
            SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
            syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

            // Returns the plain BepInEx entry rather than the synced wrapper, so callers read
            // .Value on it directly.
            return configEntry;
        }

        /// <summary>
        /// String overload: wraps the text in a ConfigDescription with no acceptable-value rule and
        /// no tags, then forwards to the overload above.
        /// </summary>
        private ConfigEntry<T> config<T>(string group, string name, T value, string description, bool synchronizedSetting = true) => config(group, name, value, new ConfigDescription(description), synchronizedSetting);

        #endregion

        /// <summary>
        /// Counts world objects whose prefab hash equals prefabHash by scanning every per-sector
        /// list held by ZDOMan's current instance. It therefore needs a loaded world in which
        /// ZDOMan.instance is set. Example: sector slots holding null, [A, B] and [C], where A and
        /// C carry the hash, give 2.
        /// </summary>
        private static int CountZDOs(int prefabHash)
        {
            int zdoCount = 0;
            foreach (List<ZDO> zdoList in ZDOMan.instance.m_objectsBySector)
            {
                // Sector slots with no list are skipped, so unpopulated sectors add nothing to the
                // count.
                if (zdoList == null)
                {
                    continue;
                }
                for (int j = 0; j < zdoList.Count; j++)
                {
                    ZDO zdo = zdoList[j];
                    // Only the stored prefab hash is compared, so callers must pass the hash
                    // rather than the prefab name.
                    if (zdo.GetPrefab() == prefabHash)
                    {
                        zdoCount++;
                    }
                }
            }
            // Zero when no sector holds a matching object, including when every slot is null.
            return zdoCount;
        }
        /// <summary>
        /// Counts the same way as CountZDOs: one full pass over every per-sector object list, giving 0
        /// when no object has this prefab hash.
        /// </summary>
        private static int GetPrefabCount(int prefabHash)
        {
            // The counter is local, so each call recounts from scratch and nothing is cached
            // between calls.
            int zdoCount = 0;
            foreach (List<ZDO> zdoList in ZDOMan.instance.m_objectsBySector)
            {
                if (zdoList == null)
                {
                    continue;
                }
                for (int j = 0; j < zdoList.Count; j++)
                {
                    ZDO zdo = zdoList[j];
                    if (zdo.GetPrefab() == prefabHash)
                    {
                        zdoCount++;
                    }
                }
            }
            return zdoCount;
        }
    }
}

/*
 * Adds fish creatures, their drop items, starfish and crab pickables, four spawn locations,
 * mounted trophies and an aquarium, all loaded by name from the asset bundle mar_fishs. Awake
 * registers everything once, in a fixed order: the server-locking config entry, then prefabs,
 * items, locations, the raw-to-cooked map carnes, the build pieces, the config file watcher and
 * finally Harmony patching. The static carnes dictionary is filled in Awake and read later by the
 * ZNetScene.Awake postfix, which turns each entry into cooking-station conversions. Start
 * registers an UpgradeWorld command that adds the four locations to areas that were already
 * generated. A file watcher reloads the config whenever its file changes on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using ItemManager;
using JetBrains.Annotations;
using LocationManager;
using PieceManager;
using ServerSync;
using UnityEngine;
using UpgradeWorld;
using Logger = BepInEx.Logging.Logger;
using CraftingTable = PieceManager.CraftingTable;
using static ItemManager.PrefabManager;
using Object = System.Object;


namespace TheFisher
{
  /// <summary>
  /// The GUID given here is also the name of the Harmony instance, the ServerSync channel and the
  /// config file, so changing Author or ModName changes all of them together.
  /// </summary>
  [BepInPlugin(ModGUID, ModName, ModVersion)]


  public class TheFisherPlugin : BaseUnityPlugin 
    
  {
    /// <summary>
    /// ModName also becomes the build-menu category of every piece registered in Awake.
    /// </summary>
    internal const string ModName = "TheFisher";
    /// <summary>
    /// Passed to ConfigSync as both the current and the minimum required version.
    /// </summary>
    internal const string ModVersion = "0.1.9";
    internal const string Author = "quaririx";
    /// <summary>
    /// Built as Author + "." + ModName; every identifier the plugin exposes to other systems
    /// derives from this one string.
    /// </summary>
    private const string ModGUID = Author + "." + ModName;
    /// <summary>
    /// BepInEx names a plugin's config file after its GUID with a .cfg extension, so this is the
    /// file behind Config; the watcher filters on exactly this name.
    /// </summary>
    private static string ConfigFileName = ModGUID + ".cfg";
    /// <summary>
    /// Joins BepInEx's config folder and the file name with the platform separator;
    /// ReadConfigValues checks that this top-level file exists before reloading.
    /// </summary>
    private static string ConfigFileFullPath = BepInEx.Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
    /// <summary>
    /// One Harmony instance per plugin; PatchAll at the end of Awake applies every HarmonyPatch
    /// class in this assembly, including the nested ZNetScene postfix.
    /// </summary>
    readonly Harmony _harmony = new(ModGUID);
    
    public Texture2D tex = null;
    /// <summary>
    /// Maps each raw fish drop prefab to the prefab it cooks into. Filled in Awake and read by the
    /// ZNetScene postfix each time ZNetScene wakes. Being static, it keeps its entries for the
    /// whole process, and since Dictionary.Add throws on a duplicate key, each raw fish can be
    /// added only once.
    /// </summary>
    private static Dictionary<GameObject, GameObject> carnes = new Dictionary<GameObject, GameObject>();
    
    /// <summary>
    /// Synchronises config entries between server and clients; because the minimum required version
    /// equals ModVersion, a peer must report at least this version to be accepted.
    /// </summary>
    private static readonly ConfigSync
      ConfigSync = new(ModGUID) { DisplayName = ModName, CurrentVersion = ModVersion, MinimumRequiredVersion = ModVersion };
    /// <summary>
    /// Log source named after the mod; in this class only ReadConfigValues writes to it.
    /// </summary>
    public static readonly ManualLogSource FarmLogger = Logger.CreateLogSource(ModName);
    /// <summary>
    /// Assigned first thing in Awake; the null-forgiving initialiser only silences the nullable
    /// warning until then.
    /// </summary>
    private static ConfigEntry<bool> _serverConfigLocked = null!;
    /// <summary>
    /// Unity calls Start after Awake. Any change to the location names in Awake must also be made
    /// here.
    /// </summary>
    public void Start()
    {
      // Registers an UpgradeWorld command named thefisher whose one operation runs locations_add
      // for Spawn1_TheFisher to Spawn4_TheFisher. A name missing from the list would leave that
      // location out when the command runs on an existing world.
      Upgrade.Register("thefisher", "Add corals to already explored areas.",
          new[] { "locations_add Spawn1_TheFisher,Spawn2_TheFisher,Spawn3_TheFisher,Spawn4_TheFisher start" });
      
    }

    

    /// <summary>
    /// UsedImplicitly marks Awake as called by Unity by name, so JetBrains analysis does not flag
    /// it as unused. Unity calls it once, when the plugin object is created.
    /// </summary>
    [UsedImplicitly]
    public void Awake()
    {

      // Created before any other content so ServerSync knows the locking entry first. While it is
      // true, ServerSync applies the server's values to synced entries on connected clients.
      // Through config, its description is saved as "Force Server Config [Synced with Server]".
      _serverConfigLocked = config("General", "Force Server Config", true, "Force Server Config");
      ConfigSync.AddLockingConfigEntry(_serverConfigLocked);

      // Each creature prefab is registered by its exact name from bundle mar_fishs, folder assets.
      // The TF1, TF2 and TF3 groups hold 13, 13 and 11 creatures; each has a matching item named
      // with the same prefab name plus Drop further down.
      RegisterPrefab("mar_fishs", "TF1Amberjack", "assets");
      RegisterPrefab("mar_fishs", "TF1Amur", "assets");
      RegisterPrefab("mar_fishs", "TF1BlackSpotted", "assets");
      RegisterPrefab("mar_fishs", "TF1WhiteMullet", "assets");
      RegisterPrefab("mar_fishs", "TF1YellowBoxfish", "assets");
      RegisterPrefab("mar_fishs", "TF1Turtle", "assets");
      RegisterPrefab("mar_fishs", "TF1Purplefish", "assets");
      RegisterPrefab("mar_fishs", "TF1Lionfish", "assets");
      RegisterPrefab("mar_fishs", "TF1Clownfish", "assets");
      RegisterPrefab("mar_fishs", "TF1Foureyebutterflyfish", "assets");
      RegisterPrefab("mar_fishs", "TF1Bluetang", "assets");
      RegisterPrefab("mar_fishs", "TF1Rainbowcichlid", "assets");
      RegisterPrefab("mar_fishs", "TF1Trumpetfish", "assets");
      // TF2 group; its drops are Fish16 to Fish28 below.
      RegisterPrefab("mar_fishs", "TF2Boba", "assets");
      RegisterPrefab("mar_fishs", "TF2BrownTrout", "assets");
      RegisterPrefab("mar_fishs", "TF2Butterflyfish", "assets");
      RegisterPrefab("mar_fishs", "TF2Cuttlefish", "assets");
      RegisterPrefab("mar_fishs", "TF2EmperorAngelfish", "assets");
      RegisterPrefab("mar_fishs", "TF2Frontosa", "assets");
      RegisterPrefab("mar_fishs", "TF2GoldCarp", "assets");
      RegisterPrefab("mar_fishs", "TF2GoldRedeye", "assets");
      RegisterPrefab("mar_fishs", "TF2LongearSunfish", "assets");
      RegisterPrefab("mar_fishs", "TF2MoorishIdol", "assets");
      RegisterPrefab("mar_fishs", "TF2Nimbochromis", "assets");
      RegisterPrefab("mar_fishs", "TF2OrangespineUnicornfish", "assets");
      RegisterPrefab("mar_fishs", "TF2Oreochromis", "assets");

      // TF3 group, the last 11 creatures; their drops are Fish29 to Fish39.
      RegisterPrefab("mar_fishs", "TF3AtlanticCod", "assets");
      RegisterPrefab("mar_fishs", "TF3Barracuda", "assets");
      RegisterPrefab("mar_fishs", "TF3BlueMarlin", "assets");
      RegisterPrefab("mar_fishs", "TF3Cobia", "assets");
      RegisterPrefab("mar_fishs", "TF3Corvina", "assets");
      RegisterPrefab("mar_fishs", "TF3GiantSeaBass", "assets");
      RegisterPrefab("mar_fishs", "TF3GoliathGrouper", "assets");
      RegisterPrefab("mar_fishs", "TF3MahiMahi", "assets");
      RegisterPrefab("mar_fishs", "TF3Stingray", "assets");
      RegisterPrefab("mar_fishs", "TF3Xip", "assets");
      RegisterPrefab("mar_fishs", "TF3YellowfinTuna", "assets");

      // Each starfish colour has two parts: a Pick... prefab registered as a plain prefab, and an
      // inventory Item. The starfish trophies further down require the Item name, not the pickable
      // name.
      RegisterPrefab("mar_fishs", "PickStarfishblack", "assets");
      // The Item loads its prefab by name from the same bundle; Name and Description hold the
      // English texts shown in game.
      Item Starfishblack = new Item("mar_fishs", "Starfishblack", "assets");
      Starfishblack.Name.English("Starfish Black");
      Starfishblack.Description.English("Starfish Black");

      // Same two-part pattern for the blue starfish; the trophy later asks for Starfishblue.
      RegisterPrefab("mar_fishs", "PickStarfishblue", "assets");
      Item Starfishblue = new Item("mar_fishs", "Starfishblue", "assets");
      Starfishblue.Name.English("Starfish Blue");
      Starfishblue.Description.English("Starfish Blue");

      // Green starfish; the trophy later asks for Starfishgreen.
      RegisterPrefab("mar_fishs", "PickStarfishgreen", "assets");
      Item Starfishgreen = new Item("mar_fishs", "Starfishgreen", "assets");
      Starfishgreen.Name.English("Starfish Green");
      Starfishgreen.Description.English("Starfish Green");

      
      // Orange starfish; the trophy later asks for Starfishorange, the name given to this Item.
      RegisterPrefab("mar_fishs", "PickStarfishOrange", "assets");
      Item Starfishorange = new Item("mar_fishs", "Starfishorange", "assets");
      Starfishorange.Name.English("Starfish Orange");
      Starfishorange.Description.English("Starfish Orange");

      
      // Purple starfish; the trophy later asks for Starfishpurple.
      RegisterPrefab("mar_fishs", "PickStarfishpurple", "assets");
      Item Starfishpurple = new Item("mar_fishs", "Starfishpurple", "assets");
      Starfishpurple.Name.English("Starfish Purple");
      Starfishpurple.Description.English("Starfish Purple");

      
      // Red starfish; the trophy later asks for Starfishred.
      RegisterPrefab("mar_fishs", "PickStarfishred", "assets");
      Item Starfishred = new Item("mar_fishs", "Starfishred", "assets");
      Starfishred.Name.English("Starfish Red");
      Starfishred.Description.English("Starfish Red");

      
      // White starfish, the last of the seven colours.
      RegisterPrefab("mar_fishs", "PickStarfishwhite", "assets");
      Item Starfishwhite = new Item("mar_fishs", "StarfishWhite", "assets");
      Starfishwhite.Name.English("Starfish White");
      Starfishwhite.Description.English("Starfish White");
      
      
      // The crab follows the same two-part pattern: TFPickableCrab is a plain prefab and TFCrab
      // the inventory item. No trophy and no carnes entry in this class refers to the crab.
      RegisterPrefab("mar_fishs", "TFPickableCrab", "assets");
      Item TFCrab = new Item("mar_fishs", "TFCrab", "assets");
      TFCrab.Name.English("Crab");
      TFCrab.Description.English("Crab");
      
      
      
      
      // Meadows variant: 80 placements requested, at a distance between 80 and 7500, an altitude
      // between -4 and -2, at least 100 apart, randomly rotated and not unique. All four variants
      // set ShowMapIcon to Never, and each name must match the list in Start.
      LocationManager.Location Spawn1 = new LocationManager.Location("mar_fishs", "Spawn1_TheFisher", "assets")
      {
        MapIcon = "IcoTheFisherCoral.png",
        ShowMapIcon = LocationManager.ShowIcon.Never,
        Biome = Heightmap.Biome.Meadows,
        SpawnArea = Heightmap.BiomeArea.Everything,
        Rotation = LocationManager.Rotation.Random,
        SpawnDistance = new(80f, 7500f),
        SpawnAltitude = new(-4f, -2f),
        MinimumDistanceFromGroup = 100,
        Count = 80,
        Unique = false,
      };
      
      // Swamp variant: same altitude band and spacing as Spawn1, but its distance range starts
      // later, at 400, and reaches 8500.
      LocationManager.Location Spawn2 = new LocationManager.Location("mar_fishs", "Spawn2_TheFisher", "assets")
      {
        MapIcon = "IcoTheFisherCoral.png",
        ShowMapIcon = LocationManager.ShowIcon.Never,
        Biome = Heightmap.Biome.Swamp,
        SpawnArea = Heightmap.BiomeArea.Everything,
        Rotation = LocationManager.Rotation.Random,
        SpawnDistance = new(400f, 8500f),
        SpawnAltitude = new(-4f, -2f),
        MinimumDistanceFromGroup = 100,
        Count = 80,
        Unique = false,
      };
      
      
      // Ocean variant and the only one with SnapToWater set. Its altitude range of -100 to -1 is
      // the widest of the four, and its distance range of 40 to 9500 reaches furthest.
      LocationManager.Location Spawn3 = new LocationManager.Location("mar_fishs", "Spawn3_TheFisher", "assets")
      {
        MapIcon = "IcoTheFisherCoral.png",
        ShowMapIcon = LocationManager.ShowIcon.Never,
        Biome = Heightmap.Biome.Ocean,
        SpawnArea = Heightmap.BiomeArea.Everything,
        Rotation = LocationManager.Rotation.Random,
        SnapToWater = true,
        SpawnDistance = new(40f, 9500f),
        SpawnAltitude = new(-100f, -1f),
        MinimumDistanceFromGroup = 100,
        Count = 80,
        Unique = false,
      };
      
      // Second Meadows variant: a shallower band of -2 to -1, a closer minimum distance of 40, and
      // 80 instead of 100 between placements. Its count is 80, the same as the other three.
      LocationManager.Location Spawn4 = new LocationManager.Location("mar_fishs", "Spawn4_TheFisher", "assets")
      {
        MapIcon = "IcoTheFisherCoral.png",
        ShowMapIcon = LocationManager.ShowIcon.Never,
        Biome = Heightmap.Biome.Meadows,
        SpawnArea = Heightmap.BiomeArea.Everything,
        Rotation = LocationManager.Rotation.Random,
        
        SpawnDistance = new(40f, 7500f),
        SpawnAltitude = new(-2f, -1f),
        MinimumDistanceFromGroup = 80,
        Count = 80,
        Unique = false,
      };
      
      


      // One drop item per creature, named with the creature's prefab name plus Drop. That exact
      // string is what the trophy recipes below require. The numbering skips Fish10 and Fish11, so
      // Fish1 to Fish39 make 37 items, one for each registered creature.
      Item Fish1 = new Item("mar_fishs", "TF1AmberjackDrop", "assets");
      Fish1.Name.English("AmberJack");
      Fish1.Description.English("AmberJack");

      Item Fish2 = new Item("mar_fishs", "TF1AmurDrop", "assets");
      Fish2.Name.English("Amur");
      Fish2.Description.English("Amur");

      Item Fish3 = new Item("mar_fishs", "TF1BlackSpottedDrop", "assets");
      Fish3.Name.English("Black Spotted");
      Fish3.Description.English("Black Spotted");

      Item Fish4 = new Item("mar_fishs", "TF1BluetangDrop", "assets");
      Fish4.Name.English("Blue Tang");
      Fish4.Description.English("Blue Tang");

      Item Fish5 = new Item("mar_fishs", "TF1ClownfishDrop", "assets");
      Fish5.Name.English("Clownfish");
      Fish5.Description.English("Clownfish");

      Item Fish6 = new Item("mar_fishs", "TF1FoureyebutterflyfishDrop", "assets");
      Fish6.Name.English("Foureye Butterfly Fish");
      Fish6.Description.English("Foureye Butterfly Fish");

      Item Fish7 = new Item("mar_fishs", "TF1LionfishDrop", "assets");
      Fish7.Name.English("Lionfish");
      Fish7.Description.English("Lionfish");

      Item Fish8 = new Item("mar_fishs", "TF1PurplefishDrop", "assets");
      Fish8.Name.English("Purplefish");
      Fish8.Description.English("Purplefish");

      Item Fish9 = new Item("mar_fishs", "TF1RainbowcichlidDrop", "assets");
      Fish9.Name.English("Rainbow Cichlid");
      Fish9.Description.English("Rainbow Cichlid");

      Item Fish12 = new Item("mar_fishs", "TF1TrumpetfishDrop", "assets");
      Fish12.Name.English("Trumpetfish");
      Fish12.Description.English("Trumpetfish");

      // The turtle drop is required by both sea turtle trophies below.
      Item Fish13 = new Item("mar_fishs", "TF1TurtleDrop", "assets");
      Fish13.Name.English("Sea Turtle");
      Fish13.Description.English("Sea Turtle");

      Item Fish14 = new Item("mar_fishs", "TF1WhiteMulletDrop", "assets");
      Fish14.Name.English("White Mullet");
      Fish14.Description.English("White Mullet");

      Item Fish15 = new Item("mar_fishs", "TF1YellowBoxfishDrop", "assets");
      Fish15.Name.English("Yellow Boxfish");
      Fish15.Description.English("Yellow Boxfish");

      // First TF2 drop; Fish16 to Fish28 cover all 13 TF2 creatures.
      Item Fish16 = new Item("mar_fishs", "TF2BobaDrop", "assets");
      Fish16.Name.English("Boba");
      Fish16.Description.English("Boba");

      Item Fish17 = new Item("mar_fishs", "TF2BrownTroutDrop", "assets");
      Fish17.Name.English("Brown Trout");
      Fish17.Description.English("Brown Trout");

      Item Fish18 = new Item("mar_fishs", "TF2ButterflyfishDrop", "assets");
      Fish18.Name.English("Butterfly fish");
      Fish18.Description.English("Butterfly fish");

      Item Fish19 = new Item("mar_fishs", "TF2CuttlefishDrop", "assets");
      Fish19.Name.English("Cuttlefish");
      Fish19.Description.English("Cuttlefish");

      Item Fish20 = new Item("mar_fishs", "TF2EmperorAngelfishDrop", "assets");
      Fish20.Name.English("Emperor Angel Fish");
      Fish20.Description.English("Emperor Angel Fish");

      Item Fish21 = new Item("mar_fishs", "TF2FrontosaDrop", "assets");
      Fish21.Name.English("Frontosa");
      Fish21.Description.English("Frontosa");

      Item Fish22 = new Item("mar_fishs", "TF2GoldCarpDrop", "assets");
      Fish22.Name.English("Gold Carp");
      Fish22.Description.English("Gold Carp");

      Item Fish23 = new Item("mar_fishs", "TF2GoldRedeyeDrop", "assets");
      Fish23.Name.English("Gold Redeye");
      Fish23.Description.English("Gold Redeye");

      Item Fish24 = new Item("mar_fishs", "TF2LongearSunfishDrop", "assets");
      Fish24.Name.English("Longear Sunfish");
      Fish24.Description.English("Longear Sunfish");

      Item Fish25 = new Item("mar_fishs", "TF2MoorishIdolDrop", "assets");
      Fish25.Name.English("Moorish Idol");
      Fish25.Description.English("Moorish Idol");

      Item Fish26 = new Item("mar_fishs", "TF2NimbochromisDrop", "assets");
      Fish26.Name.English("Nimbochromis");
      Fish26.Description.English("Nimbochromis");

      Item Fish27 = new Item("mar_fishs", "TF2OrangespineUnicornfishDrop", "assets");
      Fish27.Name.English("Orangespine Unicornfish");
      Fish27.Description.English("Orangespine Unicornfish");

      Item Fish28 = new Item("mar_fishs", "TF2OreochromisDrop", "assets");
      Fish28.Name.English("Oreochromis");
      Fish28.Description.English("Oreochromis");

      // First TF3 drop; Fish29 to Fish39 cover all 11 TF3 creatures.
      Item Fish29 = new Item("mar_fishs", "TF3AtlanticCodDrop", "assets");
      Fish29.Name.English("Atlantic Cod");
      Fish29.Description.English("Atlantic Cod");

      Item Fish30 = new Item("mar_fishs", "TF3BarracudaDrop", "assets");
      Fish30.Name.English("Barracuda");
      Fish30.Description.English("Barracuda");

      Item Fish31 = new Item("mar_fishs", "TF3BlueMarlinDrop", "assets");
      Fish31.Name.English("Blue Marlin");
      Fish31.Description.English("Blue Marlin");

      Item Fish32 = new Item("mar_fishs", "TF3CobiaDrop", "assets");
      Fish32.Name.English("Cobia");
      Fish32.Description.English("Cobia");

      Item Fish33 = new Item("mar_fishs", "TF3CorvinaDrop", "assets");
      Fish33.Name.English("Corvina");
      Fish33.Description.English("Corvina");

      Item Fish34 = new Item("mar_fishs", "TF3GiantSeaBassDrop", "assets");
      Fish34.Name.English("Giant Sea Bass");
      Fish34.Description.English("Giant Sea Bass");

      Item Fish35 = new Item("mar_fishs", "TF3GoliathGrouperDrop", "assets");
      Fish35.Name.English("Goliath Grouper");
      Fish35.Description.English("Goliath Grouper");

      Item Fish36 = new Item("mar_fishs", "TF3MahiMahiDrop", "assets");
      Fish36.Name.English("Mahi Mahi");
      Fish36.Description.English("Mahi Mahi");

      Item Fish37 = new Item("mar_fishs", "TF3StingrayDrop", "assets");
      Fish37.Name.English("Stingray");
      Fish37.Description.English("Stingray");

      Item Fish38 = new Item("mar_fishs", "TF3XipDrop", "assets");
      Fish38.Name.English("Xip");
      Fish38.Description.English("Xip");

      Item Fish39 = new Item("mar_fishs", "TF3YellowfinTunaDrop", "assets");
      Fish39.Name.English("Yellowfin Tuna");
      Fish39.Description.English("Yellowfin Tuna");

      // BakedFish is not a catch. It is the single cooked result every carnes entry points to, so
      // it must exist before the map is filled.
      Item Fish40 = new Item("mar_fishs", "BakedFish", "assets");
      Fish40.Name.English("Baked Fish");
      Fish40.Description.English("Baked Fish");


      // Each of the 37 raw drops maps to BakedFish. The keys are prefab objects, but the postfix
      // looks both sides up again by name in ZNetScene, so what counts later is each prefab's
      // name.
      carnes.Add(Fish1.Prefab, Fish40.Prefab);
      carnes.Add(Fish2.Prefab, Fish40.Prefab);
      carnes.Add(Fish3.Prefab, Fish40.Prefab);
      carnes.Add(Fish4.Prefab, Fish40.Prefab);
      carnes.Add(Fish5.Prefab, Fish40.Prefab);
      carnes.Add(Fish6.Prefab, Fish40.Prefab);
      carnes.Add(Fish7.Prefab, Fish40.Prefab);
      carnes.Add(Fish8.Prefab, Fish40.Prefab);
      carnes.Add(Fish9.Prefab, Fish40.Prefab);
      carnes.Add(Fish12.Prefab, Fish40.Prefab);
      carnes.Add(Fish13.Prefab, Fish40.Prefab);
      carnes.Add(Fish14.Prefab, Fish40.Prefab);
      carnes.Add(Fish15.Prefab, Fish40.Prefab);
      carnes.Add(Fish16.Prefab, Fish40.Prefab);
      carnes.Add(Fish17.Prefab, Fish40.Prefab);
      carnes.Add(Fish18.Prefab, Fish40.Prefab);
      carnes.Add(Fish19.Prefab, Fish40.Prefab);
      carnes.Add(Fish20.Prefab, Fish40.Prefab);
      carnes.Add(Fish21.Prefab, Fish40.Prefab);
      carnes.Add(Fish22.Prefab, Fish40.Prefab);
      carnes.Add(Fish23.Prefab, Fish40.Prefab);
      carnes.Add(Fish24.Prefab, Fish40.Prefab);
      carnes.Add(Fish25.Prefab, Fish40.Prefab);
      carnes.Add(Fish26.Prefab, Fish40.Prefab);
      carnes.Add(Fish27.Prefab, Fish40.Prefab);
      carnes.Add(Fish28.Prefab, Fish40.Prefab);
      carnes.Add(Fish29.Prefab, Fish40.Prefab);
      carnes.Add(Fish30.Prefab, Fish40.Prefab);
      carnes.Add(Fish31.Prefab, Fish40.Prefab);
      carnes.Add(Fish32.Prefab, Fish40.Prefab);
      carnes.Add(Fish33.Prefab, Fish40.Prefab);
      carnes.Add(Fish34.Prefab, Fish40.Prefab);
      carnes.Add(Fish35.Prefab, Fish40.Prefab);
      carnes.Add(Fish36.Prefab, Fish40.Prefab);
      carnes.Add(Fish37.Prefab, Fish40.Prefab);
      carnes.Add(Fish38.Prefab, Fish40.Prefab);
      // Last entry; a new fish needs its own line here, or it gets a trophy but no cooking
      // conversion.
      carnes.Add(Fish39.Prefab, Fish40.Prefab);
      
      // Fish trofeus
      PieceManager.BuildPiece TP_Fish0id = new PieceManager.BuildPiece("mar_fishs", "Trophy_Amberjack", "assets");
      // Every trophy follows the same recipe: category ModName, crafted at the Workbench, 4 Wood,
      // 4 Resin and one item named after the caught fish. Every requirement in this class passes
      // true as its third argument.
      TP_Fish0id.Name.English("Trophy Amberjack");
      TP_Fish0id.Description.English("Trophy Amberjack");
      TP_Fish0id.Category.Set(ModName);
      TP_Fish0id.Crafting.Set(CraftingTable.Workbench);
      // This is the only piece in this class that adds a tool, here TheFisherHammer by name; no
      // other piece calls Tool.Add.
      TP_Fish0id.Tool.Add("TheFisherHammer");
      TP_Fish0id.RequiredItems.Add("Wood", 4, true);
      TP_Fish0id.RequiredItems.Add("Resin", 4, true);
      TP_Fish0id.RequiredItems.Add("TF1AmberjackDrop", 1, true);
      
      // Two turtle trophies, Trophy_SeaTurtle1 and Trophy_SeaTurtle2, share a display name and
      // each consume one TF1TurtleDrop; only their prefab names differ.
      PieceManager.BuildPiece TP_Fish0i0d = new PieceManager.BuildPiece("mar_fishs", "Trophy_SeaTurtle1", "assets");
      TP_Fish0i0d.Name.English("Trophy Sea Turtle");
      TP_Fish0i0d.Description.English("Trophy Sea Turtle");
      TP_Fish0i0d.Category.Set(ModName);
      TP_Fish0i0d.Crafting.Set(CraftingTable.Workbench);
      TP_Fish0i0d.RequiredItems.Add("Wood", 4, true);
      TP_Fish0i0d.RequiredItems.Add("Resin", 4, true);
      TP_Fish0i0d.RequiredItems.Add("TF1TurtleDrop", 1, true);
      
      
      PieceManager.BuildPiece TP_Fish0d = new PieceManager.BuildPiece("mar_fishs", "Trophy_SeaTurtle2", "assets");
      TP_Fish0d.Name.English("Trophy Sea Turtle");
      TP_Fish0d.Description.English("Trophy Sea Turtle");
      TP_Fish0d.Category.Set(ModName);
      TP_Fish0d.Crafting.Set(CraftingTable.Workbench);
      TP_Fish0d.RequiredItems.Add("Wood", 4, true);
      TP_Fish0d.RequiredItems.Add("Resin", 4, true);
      TP_Fish0d.RequiredItems.Add("TF1TurtleDrop", 1, true);

      // The remaining TF1 trophies follow, one per drop item, each named Trophy_ plus the creature
      // prefab name.
      PieceManager.BuildPiece TP_Fish1 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Amur", "assets");
      TP_Fish1.Name.English("Trophy Amur");
      TP_Fish1.Description.English("Trophy Amur");
      TP_Fish1.Category.Set(ModName);
      TP_Fish1.Crafting.Set(CraftingTable.Workbench);
      TP_Fish1.RequiredItems.Add("Wood", 4, true);
      TP_Fish1.RequiredItems.Add("Resin", 4, true);
      TP_Fish1.RequiredItems.Add("TF1AmurDrop", 1, true);
     
      PieceManager.BuildPiece TP_Fish2 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1BlackSpotted", "assets");
      TP_Fish2.Name.English("Trophy Black Spotted");
      TP_Fish2.Description.English("Trophy Black Spotted");
      TP_Fish2.Category.Set(ModName);
      TP_Fish2.Crafting.Set(CraftingTable.Workbench);
      TP_Fish2.RequiredItems.Add("Wood", 4, true);
      TP_Fish2.RequiredItems.Add("Resin", 4, true);
      TP_Fish2.RequiredItems.Add("TF1BlackSpottedDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish3 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Bluetang", "assets");
      TP_Fish3.Name.English("Trophy Bluetang");
      TP_Fish3.Description.English("Trophy Bluetang");
      TP_Fish3.Category.Set(ModName);
      TP_Fish3.Crafting.Set(CraftingTable.Workbench);
      TP_Fish3.RequiredItems.Add("Wood", 4, true);
      TP_Fish3.RequiredItems.Add("Resin", 4, true);
      TP_Fish3.RequiredItems.Add("TF1BluetangDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish4 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Clownfish", "assets");
      TP_Fish4.Name.English("Trophy Clownfish");
      TP_Fish4.Description.English("Trophy Clownfish");
      TP_Fish4.Category.Set(ModName);
      TP_Fish4.Crafting.Set(CraftingTable.Workbench);
      TP_Fish4.RequiredItems.Add("Wood", 4, true);
      TP_Fish4.RequiredItems.Add("Resin", 4, true);
      TP_Fish4.RequiredItems.Add("TF1ClownfishDrop", 1, true);
      
      // Display name and description differ here only in the spacing of Butterfly Fish; both are
      // plain English strings.
      PieceManager.BuildPiece TP_Fish5 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Foureyebutterflyfish", "assets");
      TP_Fish5.Name.English("Trophy Foureye Butterfly Fish");
      TP_Fish5.Description.English("Trophy Foureye ButterflyFish");
      TP_Fish5.Category.Set(ModName);
      TP_Fish5.Crafting.Set(CraftingTable.Workbench);
      TP_Fish5.RequiredItems.Add("Wood", 4, true);
      TP_Fish5.RequiredItems.Add("Resin", 4, true);
      TP_Fish5.RequiredItems.Add("TF1FoureyebutterflyfishDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish6 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Lionfish", "assets");
      TP_Fish6.Name.English("Trophy Lionfish");
      TP_Fish6.Description.English("Trophy Lionfish");
      TP_Fish6.Category.Set(ModName);
      TP_Fish6.Crafting.Set(CraftingTable.Workbench);
      TP_Fish6.RequiredItems.Add("Wood", 4, true);
      TP_Fish6.RequiredItems.Add("Resin", 4, true);
      TP_Fish6.RequiredItems.Add("TF1LionfishDrop", 1, true);

      
      PieceManager.BuildPiece TP_Fish7 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Purplefish", "assets");
      TP_Fish7.Name.English("Trophy Purplefish");
      TP_Fish7.Description.English("Trophy Purplefish");
      TP_Fish7.Category.Set(ModName);
      TP_Fish7.Crafting.Set(CraftingTable.Workbench);
      TP_Fish7.RequiredItems.Add("Wood", 4, true);
      TP_Fish7.RequiredItems.Add("Resin", 4, true);
      TP_Fish7.RequiredItems.Add("TF1PurplefishDrop", 1, true);

      
      PieceManager.BuildPiece TP_Fish8 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Rainbowcichlid", "assets");
      TP_Fish8.Name.English("Trophy Rainbow Cichlid");
      TP_Fish8.Description.English("Trophy Rainbow Cichlid");
      TP_Fish8.Category.Set(ModName);
      TP_Fish8.Crafting.Set(CraftingTable.Workbench);
      TP_Fish8.RequiredItems.Add("Wood", 4, true);
      TP_Fish8.RequiredItems.Add("Resin", 4, true);
      TP_Fish8.RequiredItems.Add("TF1RainbowcichlidDrop", 1, true);

      
      PieceManager.BuildPiece TP_Fish9 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1Trumpetfish", "assets");
      TP_Fish9.Name.English("Trophy Trumpetfish");
      TP_Fish9.Description.English("Trophy Trumpetfish");
      TP_Fish9.Category.Set(ModName);
      TP_Fish9.Crafting.Set(CraftingTable.Workbench);
      TP_Fish9.RequiredItems.Add("Wood", 4, true);
      TP_Fish9.RequiredItems.Add("Resin", 4, true);
      TP_Fish9.RequiredItems.Add("TF1TrumpetfishDrop", 1, true);

      
      PieceManager.BuildPiece TP_Fish12 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1WhiteMullet", "assets");
      TP_Fish12.Name.English("Trophy White Mullet");
      TP_Fish12.Description.English("Trophy White Mullet");
      TP_Fish12.Category.Set(ModName);
      TP_Fish12.Crafting.Set(CraftingTable.Workbench);
      TP_Fish12.RequiredItems.Add("Wood", 4, true);
      TP_Fish12.RequiredItems.Add("Resin", 4, true);
      TP_Fish12.RequiredItems.Add("TF1WhiteMulletDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish13 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF1YellowBoxfish", "assets");
      TP_Fish13.Name.English("Trophy Yellow Boxfish");
      TP_Fish13.Description.English("Trophy Yellow Boxfish");
      TP_Fish13.Category.Set(ModName);
      TP_Fish13.Crafting.Set(CraftingTable.Workbench);
      TP_Fish13.RequiredItems.Add("Wood", 4, true);
      TP_Fish13.RequiredItems.Add("Resin", 4, true);
      TP_Fish13.RequiredItems.Add("TF1YellowBoxfishDrop", 1, true);

      // TF2 trophies; each consumes the drop item of the same TF2 creature.
      PieceManager.BuildPiece TP_Fish14 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Boba", "assets");
      TP_Fish14.Name.English("Trophy Boba");
      TP_Fish14.Description.English("Trophy Boba");
      TP_Fish14.Category.Set(ModName);
      TP_Fish14.Crafting.Set(CraftingTable.Workbench);
      TP_Fish14.RequiredItems.Add("Wood", 4, true);
      TP_Fish14.RequiredItems.Add("Resin", 4, true);
      TP_Fish14.RequiredItems.Add("TF2BobaDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish15 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2BrownTrout", "assets");
      TP_Fish15.Name.English("Trophy Brown Trout");
      TP_Fish15.Description.English("Trophy Brown Trout");
      TP_Fish15.Category.Set(ModName);
      TP_Fish15.Crafting.Set(CraftingTable.Workbench);
      TP_Fish15.RequiredItems.Add("Wood", 4, true);
      TP_Fish15.RequiredItems.Add("Resin", 4, true);
      TP_Fish15.RequiredItems.Add("TF2BrownTroutDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish16 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Butterflyfish", "assets");
      TP_Fish16.Name.English("Trophy Butterfly fish");
      TP_Fish16.Description.English("Trophy Butterfly Fish");
      TP_Fish16.Category.Set(ModName);
      TP_Fish16.Crafting.Set(CraftingTable.Workbench);
      TP_Fish16.RequiredItems.Add("Wood", 4, true);
      TP_Fish16.RequiredItems.Add("Resin", 4, true);
      TP_Fish16.RequiredItems.Add("TF2ButterflyfishDrop", 1, true);

      PieceManager.BuildPiece TP_Fish17 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Cuttlefish", "assets");
      TP_Fish17.Name.English("Trophy Cuttlefish");
      TP_Fish17.Description.English("Trophy Cuttlefish");
      TP_Fish17.Category.Set(ModName);
      TP_Fish17.Crafting.Set(CraftingTable.Workbench);
      TP_Fish17.RequiredItems.Add("Wood", 4, true);
      TP_Fish17.RequiredItems.Add("Resin", 4, true);
      TP_Fish17.RequiredItems.Add("TF2CuttlefishDrop", 1, true);

      PieceManager.BuildPiece TP_Fish18 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2EmperorAngelfish", "assets");
      TP_Fish18.Name.English("Trophy Emperor Angelfish");
      TP_Fish18.Description.English("Trophy Emperor Angelfish");
      TP_Fish18.Category.Set(ModName);
      TP_Fish18.Crafting.Set(CraftingTable.Workbench);
      TP_Fish18.RequiredItems.Add("Wood", 4, true);
      TP_Fish18.RequiredItems.Add("Resin", 4, true);
      TP_Fish18.RequiredItems.Add("TF2EmperorAngelfishDrop", 1, true);
  
      PieceManager.BuildPiece TP_Fish19 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Frontosa", "assets");
      TP_Fish19.Name.English("Trophy Frontosa");
      TP_Fish19.Description.English("Trophy Frontosa");
      TP_Fish19.Category.Set(ModName);
      TP_Fish19.Crafting.Set(CraftingTable.Workbench);
      TP_Fish19.RequiredItems.Add("Wood", 4, true);
      TP_Fish19.RequiredItems.Add("Resin", 4, true);
      TP_Fish19.RequiredItems.Add("TF2FrontosaDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish20 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2GoldCarp", "assets");
      TP_Fish20.Name.English("Trophy Gold Carp");
      TP_Fish20.Description.English("Trophy Gold Carp");
      TP_Fish20.Category.Set(ModName);
      TP_Fish20.Crafting.Set(CraftingTable.Workbench);
      TP_Fish20.RequiredItems.Add("Wood", 4, true);
      TP_Fish20.RequiredItems.Add("Resin", 4, true);
      TP_Fish20.RequiredItems.Add("TF2GoldCarpDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish21 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2GoldRedeye", "assets");
      TP_Fish21.Name.English("Trophy Gold Red Eye");
      TP_Fish21.Description.English("Trophy Gold Red Eye");
      TP_Fish21.Category.Set(ModName);
      TP_Fish21.Crafting.Set(CraftingTable.Workbench);
      TP_Fish21.RequiredItems.Add("Wood", 4, true);
      TP_Fish21.RequiredItems.Add("Resin", 4, true);
      TP_Fish21.RequiredItems.Add("TF2GoldRedeyeDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish22 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2LongearSunfish", "assets");
      TP_Fish22.Name.English("Trophy Longear Sunfish");
      TP_Fish22.Description.English("Trophy Longear Sunfish");
      TP_Fish22.Category.Set(ModName);
      TP_Fish22.Crafting.Set(CraftingTable.Workbench);
      TP_Fish22.RequiredItems.Add("Wood", 4, true);
      TP_Fish22.RequiredItems.Add("Resin", 4, true);
      TP_Fish22.RequiredItems.Add("TF2LongearSunfishDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish23 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2MoorishIdol", "assets");
      TP_Fish23.Name.English("Trophy Moorish Idol");
      TP_Fish23.Description.English("Trophy Moorish Idol");
      TP_Fish23.Category.Set(ModName);
      TP_Fish23.Crafting.Set(CraftingTable.Workbench);
      TP_Fish23.RequiredItems.Add("Wood", 4, true);
      TP_Fish23.RequiredItems.Add("Resin", 4, true);
      TP_Fish23.RequiredItems.Add("TF2MoorishIdolDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish24 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Nimbochromis", "assets");
      TP_Fish24.Name.English("Trophy Nimbochromis");
      TP_Fish24.Description.English("Trophy Nimbochromis");
      TP_Fish24.Category.Set(ModName);
      TP_Fish24.Crafting.Set(CraftingTable.Workbench);
      TP_Fish24.RequiredItems.Add("Wood", 4, true);
      TP_Fish24.RequiredItems.Add("Resin", 4, true);
      TP_Fish24.RequiredItems.Add("TF2NimbochromisDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish25 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2OrangespineUnicornfish", "assets");
      TP_Fish25.Name.English("Trophy Orangespine Unicornfish");
      TP_Fish25.Description.English("Trophy Orangespine Unicornfish");
      TP_Fish25.Category.Set(ModName);
      TP_Fish25.Crafting.Set(CraftingTable.Workbench);
      TP_Fish25.RequiredItems.Add("Wood", 4, true);
      TP_Fish25.RequiredItems.Add("Resin", 4, true);
      TP_Fish25.RequiredItems.Add("TF2OrangespineUnicornfishDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish26 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF2Oreochromis", "assets");
      TP_Fish26.Name.English("Trophy Oreochromis");
      TP_Fish26.Description.English("Trophy Oreochromis");
      TP_Fish26.Category.Set(ModName);
      TP_Fish26.Crafting.Set(CraftingTable.Workbench);
      TP_Fish26.RequiredItems.Add("Wood", 4, true);
      TP_Fish26.RequiredItems.Add("Resin", 4, true);
      TP_Fish26.RequiredItems.Add("TF2OreochromisDrop", 1, true);

      
      // TF3 trophies; each consumes the drop item of the same TF3 creature.
      PieceManager.BuildPiece TP_Fish27 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3AtlanticCod", "assets");
      TP_Fish27.Name.English("Trophy Atlantic Cod");
      TP_Fish27.Description.English("Trophy Atlantic Cod");
      TP_Fish27.Category.Set(ModName);
      TP_Fish27.Crafting.Set(CraftingTable.Workbench);
      TP_Fish27.RequiredItems.Add("Wood", 4, true);
      TP_Fish27.RequiredItems.Add("Resin", 4, true);
      TP_Fish27.RequiredItems.Add("TF3AtlanticCodDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish28 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Barracuda", "assets");
      TP_Fish28.Name.English("Trophy Barracuda");
      TP_Fish28.Description.English("Trophy Barracuda");
      TP_Fish28.Category.Set(ModName);
      TP_Fish28.Crafting.Set(CraftingTable.Workbench);
      TP_Fish28.RequiredItems.Add("Wood", 4, true);
      TP_Fish28.RequiredItems.Add("Resin", 4, true);
      TP_Fish28.RequiredItems.Add("TF3BarracudaDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish29 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3BlueMarlin", "assets");
      TP_Fish29.Name.English("Trophy Blue Marlin");
      TP_Fish29.Description.English("Trophy Blue Marlin");
      TP_Fish29.Category.Set(ModName);
      TP_Fish29.Crafting.Set(CraftingTable.Workbench);
      TP_Fish29.RequiredItems.Add("Wood", 4, true);
      TP_Fish29.RequiredItems.Add("Resin", 4, true);
      TP_Fish29.RequiredItems.Add("TF3BlueMarlinDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish30 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Cobia", "assets");
      TP_Fish30.Name.English("Trophy Cobia");
      TP_Fish30.Description.English("Trophy Cobia");
      TP_Fish30.Category.Set(ModName);
      TP_Fish30.Crafting.Set(CraftingTable.Workbench);
      TP_Fish30.RequiredItems.Add("Wood", 4, true);
      TP_Fish30.RequiredItems.Add("Resin", 4, true);
      TP_Fish30.RequiredItems.Add("TF3CobiaDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish31 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Corvina", "assets");
      TP_Fish31.Name.English("Trophy Corvina");
      TP_Fish31.Description.English("Trophy Corvina");
      TP_Fish31.Category.Set(ModName);
      TP_Fish31.Crafting.Set(CraftingTable.Workbench);
      TP_Fish31.RequiredItems.Add("Wood", 4, true);
      TP_Fish31.RequiredItems.Add("Resin", 4, true);
      TP_Fish31.RequiredItems.Add("TF3CorvinaDrop", 1, true);
      
      // Unlike its neighbours, this prefab name has no underscore after Trophy. The string has to
      // match the prefab in the bundle as written.
      PieceManager.BuildPiece TP_Fish32 = new PieceManager.BuildPiece("mar_fishs", "TrophyTF3GiantSeaBass", "assets");
      TP_Fish32.Name.English("Trophy Giant Sea Bass");
      TP_Fish32.Description.English("Trophy Giant Sea Bass");
      TP_Fish32.Category.Set(ModName);
      TP_Fish32.Crafting.Set(CraftingTable.Workbench);
      TP_Fish32.RequiredItems.Add("Wood", 4, true);
      TP_Fish32.RequiredItems.Add("Resin", 4, true);
      TP_Fish32.RequiredItems.Add("TF3GiantSeaBassDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish33 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3GoliathGrouper", "assets");
      TP_Fish33.Name.English("Trophy Goliath Grouper");
      TP_Fish33.Description.English("Trophy Goliath Grouper");
      TP_Fish33.Category.Set(ModName);
      TP_Fish33.Crafting.Set(CraftingTable.Workbench);
      TP_Fish33.RequiredItems.Add("Wood", 4, true);
      TP_Fish33.RequiredItems.Add("Resin", 4, true);
      TP_Fish33.RequiredItems.Add("TF3GoliathGrouperDrop", 1, true);
      
      
      PieceManager.BuildPiece TP_Fish34 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3MahiMahi", "assets");
      TP_Fish34.Name.English("Trophy Mahi Mahi");
      TP_Fish34.Description.English("Trophy Mahi Mahi");
      TP_Fish34.Category.Set(ModName);
      TP_Fish34.Crafting.Set(CraftingTable.Workbench);
      TP_Fish34.RequiredItems.Add("Wood", 4, true);
      TP_Fish34.RequiredItems.Add("Resin", 4, true);
      TP_Fish34.RequiredItems.Add("TF3MahiMahiDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish35 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Stingray", "assets");
      TP_Fish35.Name.English("Trophy Stingray");
      TP_Fish35.Description.English("Trophy Stingray");
      TP_Fish35.Category.Set(ModName);
      TP_Fish35.Crafting.Set(CraftingTable.Workbench);
      TP_Fish35.RequiredItems.Add("Wood", 4, true);
      TP_Fish35.RequiredItems.Add("Resin", 4, true);
      TP_Fish35.RequiredItems.Add("TF3StingrayDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish36 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3Xip", "assets");
      TP_Fish36.Name.English("Trophy Xip");
      TP_Fish36.Description.English("Trophy Xip");
      TP_Fish36.Category.Set(ModName);
      TP_Fish36.Crafting.Set(CraftingTable.Workbench);
      TP_Fish36.RequiredItems.Add("Wood", 4, true);
      TP_Fish36.RequiredItems.Add("Resin", 4, true);
      TP_Fish36.RequiredItems.Add("TF3XipDrop", 1, true);
      
      PieceManager.BuildPiece TP_Fish37 = new PieceManager.BuildPiece("mar_fishs", "Trophy_TF3YellowfinTuna", "assets");
      TP_Fish37.Name.English("Trophy Yellowfin Tuna");
      TP_Fish37.Description.English("Trophy Yellowfin Tuna");
      TP_Fish37.Category.Set(ModName);
      TP_Fish37.Crafting.Set(CraftingTable.Workbench);
      TP_Fish37.RequiredItems.Add("Wood", 4, true);
      TP_Fish37.RequiredItems.Add("Resin", 4, true);
      TP_Fish37.RequiredItems.Add("TF3YellowfinTunaDrop", 1, true);
      
      // Starfish trophies require the inventory Items, such as Starfishblack, not the Pick...
      // prefabs the player collects from.
      PieceManager.BuildPiece TP_Fish38 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishBlack", "assets");
      TP_Fish38.Name.English("Trophy Starfish Black");
      TP_Fish38.Description.English("Trophy Starfish Black");
      TP_Fish38.Category.Set(ModName);
      TP_Fish38.Crafting.Set(CraftingTable.Workbench);
      TP_Fish38.RequiredItems.Add("Wood", 4, true);
      TP_Fish38.RequiredItems.Add("Resin", 4, true);
      TP_Fish38.RequiredItems.Add("Starfishblack", 1, true);

      PieceManager.BuildPiece TP_Fish39 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishBlue", "assets");
      TP_Fish39.Name.English("Trophy Starfish Blue");
      TP_Fish39.Description.English("Trophy Starfish Blue");
      TP_Fish39.Category.Set(ModName);
      TP_Fish39.Crafting.Set(CraftingTable.Workbench);
      TP_Fish39.RequiredItems.Add("Wood", 4, true);
      TP_Fish39.RequiredItems.Add("Resin", 4, true);
      TP_Fish39.RequiredItems.Add("Starfishblue", 1, true);

      PieceManager.BuildPiece TP_Fish40 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishGreen", "assets");
      TP_Fish40.Name.English("Trophy Starfish Green");
      TP_Fish40.Description.English("Trophy Starfish Green");
      TP_Fish40.Category.Set(ModName);
      TP_Fish40.Crafting.Set(CraftingTable.Workbench);
      TP_Fish40.RequiredItems.Add("Wood", 4, true);
      TP_Fish40.RequiredItems.Add("Resin", 4, true);
      TP_Fish40.RequiredItems.Add("Starfishgreen", 1, true);

      PieceManager.BuildPiece TP_Fish41 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishOrange", "assets");
      TP_Fish41.Name.English("Trophy Starfish Orange");
      TP_Fish41.Description.English("Trophy Starfish Orange");
      TP_Fish41.Category.Set(ModName);
      TP_Fish41.Crafting.Set(CraftingTable.Workbench);
      TP_Fish41.RequiredItems.Add("Wood", 4, true);
      TP_Fish41.RequiredItems.Add("Resin", 4, true);
      TP_Fish41.RequiredItems.Add("Starfishorange", 1, true);

      PieceManager.BuildPiece TP_Fish42 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishPurple", "assets");
      TP_Fish42.Name.English("Trophy Starfish Purple");
      TP_Fish42.Description.English("Trophy Starfish Purple");
      TP_Fish42.Category.Set(ModName);
      TP_Fish42.Crafting.Set(CraftingTable.Workbench);
      TP_Fish42.RequiredItems.Add("Wood", 4, true);
      TP_Fish42.RequiredItems.Add("Resin", 4, true);
      TP_Fish42.RequiredItems.Add("Starfishpurple", 1, true);

      PieceManager.BuildPiece TP_Fish43 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishRed", "assets");
      TP_Fish43.Name.English("Trophy Starfish Red");
      TP_Fish43.Description.English("Trophy Starfish Red");
      TP_Fish43.Category.Set(ModName);
      TP_Fish43.Crafting.Set(CraftingTable.Workbench);
      TP_Fish43.RequiredItems.Add("Wood", 4, true);
      TP_Fish43.RequiredItems.Add("Resin", 4, true);
      TP_Fish43.RequiredItems.Add("Starfishred", 1, true);

      // Last trophy of the seven starfish colours.
      PieceManager.BuildPiece TP_Fish44 = new PieceManager.BuildPiece("mar_fishs", "TrophyStarfishWhite", "assets");
      TP_Fish44.Name.English("Trophy Starfish White");
      TP_Fish44.Description.English("Trophy Starfish White");
      TP_Fish44.Category.Set(ModName);
      TP_Fish44.Crafting.Set(CraftingTable.Workbench);
      TP_Fish44.RequiredItems.Add("Wood", 4, true);
      TP_Fish44.RequiredItems.Add("Resin", 4, true);
      TP_Fish44.RequiredItems.Add("Starfishwhite", 1, true);
      
      
      // The aquarium is the only piece not tied to a catch.
      PieceManager.BuildPiece Aquario = new PieceManager.BuildPiece("mar_fishs", "Aquarium", "assets");
      Aquario.Name.English("Aquarium");
      // The English description is the longer text shown in game.
      Aquario.Description.English("A beautiful aquarium for you to decorate your living room");

      // The Portuguese name and description are registered for Brazilian Portuguese.
      Aquario.Name.Portuguese_Brazilian("Aquário");
      Aquario.Description.Portuguese_Brazilian("Um belo aquário para você decorar a sua sala");
      Aquario.Category.Set(ModName);
      Aquario.Crafting.Set(CraftingTable.Workbench);
      // It costs 40 FineWood, 10 Resin and 10 Crystal at the Workbench.
      Aquario.RequiredItems.Add("FineWood", 40, true);
      Aquario.RequiredItems.Add("Resin", 10, true);
      Aquario.RequiredItems.Add("Crystal", 10, true);

      // The watcher is started only after every entry is bound. PatchAll comes last, when carnes
      // is complete; the postfix reads it whenever ZNetScene.Awake runs.
      SetupWatcher();
      _harmony.PatchAll();

    }

    /// <summary>
    /// Writes the current values of all bound entries to the config file when Unity destroys the
    /// plugin object.
    /// </summary>
    private void OnDestroy()
    {
      Config.Save();
    }

    /// <summary>
    /// Watches only the file named ConfigFileName in the BepInEx config folder. Changed, Created
    /// and Renamed events all lead to the same reload handler.
    /// </summary>
    private void SetupWatcher()
    {
      FileSystemWatcher watcher = new FileSystemWatcher(BepInEx.Paths.ConfigPath, ConfigFileName);
      watcher.Changed += ReadConfigValues;
      watcher.Created += ReadConfigValues;
      watcher.Renamed += ReadConfigValues;
      // A file of the same name in a subfolder also raises events; the handler still reloads only
      // when the top-level file exists.
      watcher.IncludeSubdirectories = true;
      // Handlers go through BepInEx's main-thread synchronizing object instead of a thread-pool
      // thread, so Config.Reload runs where game code also runs.
      watcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
      // No events are raised until this is set, so it comes after all handlers and options.
      watcher.EnableRaisingEvents = true;
    }
    /// <summary>
    /// Handler for every watcher event; the sender and event arguments are not used.
    /// </summary>
    private void ReadConfigValues(object sender, FileSystemEventArgs e)
    {
      // If the file is gone, for example after a rename away, nothing is reloaded and the values
      // in memory stay as they were.
      if(!File.Exists(ConfigFileFullPath)) return;
      try
      {
        FarmLogger.LogDebug("ReadConfigValues called");
        // Reload re-reads the file into the bound entries; any exception it throws is caught below
        // and reported as two error lines instead of reaching the watcher.
        Config.Reload();
      }
      catch
      {
        FarmLogger.LogError($"There was an issue loading your {ConfigFileName}");
        FarmLogger.LogError("Please check your config entries for spelling and format!");
      }
    }

    
    

    #region ConfigOptions

    /// <summary>
    /// Binds an entry in the plugin's config file and registers it with ConfigSync. The description
    /// is rewritten so users can tell whether it syncs: "Force Server Config" becomes "Force Server
    /// Config [Synced with Server]", and with synchronizedSetting false it ends in " [Not Synced
    /// with Server]". AcceptableValues and Tags are copied unchanged.
    /// </summary>
    private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedSetting = true)
    {
      ConfigDescription extendedDescription =
        new(description.Description + (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"),
          description.AcceptableValues, description.Tags);
      ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

      SyncedConfigEntry<T> syncedConfigEntry = ConfigSync.AddConfigEntry(configEntry);
      // With this false, the entry stays registered with ConfigSync but keeps each machine's own
      // value.
      syncedConfigEntry.SynchronizedConfig = synchronizedSetting;

      // Callers get the BepInEx entry; the synced wrapper is only used here to set its flag.
      return configEntry;
    }

    /// <summary>
    /// String overload: wraps the text in a ConfigDescription with no acceptable values or tags and
    /// forwards it, keeping true as the default for synchronizedSetting.
    /// </summary>
    private ConfigEntry<T> config<T>(string group, string name, T value, string description, bool synchronizedSetting = true) => config(group, name, value, new ConfigDescription(description), synchronizedSetting);

    /// <summary>
    /// Object meant for a description's Tags, where ConfigurationManager looks for it. Browsable
    /// false hides an entry from its settings window.
    /// </summary>
    private class ConfigurationManagerAttributes
    {
      /// <summary>
      /// ConfigurationManager reads this field by name rather than through code here, which is why
      /// it is marked UsedImplicitly.
      /// </summary>
      [UsedImplicitly] public bool? Browsable = false;
    }

    #endregion
    
    

    /// <summary>
    /// Counts every ZDO whose prefab hash equals prefabHash by scanning all per-sector lists in
    /// ZDOMan, so its cost grows with the number of objects held. It needs ZDOMan.instance, which
    /// exists only while a world is running. Example: three matches in one sector and two in
    /// another return 5.
    /// </summary>
    private static int CountZDOs(int prefabHash) {
      int count = 0;
      foreach (List<ZDO> l in ZDOMan.instance.m_objectsBySector)
      {
        // Sectors without a list are skipped rather than treated as empty lists.
        if (l == null)
        {
          continue;
        }

        // Indexed loop over the sector's list; each ZDO matches on its prefab hash alone, whatever
        // its position or owner.
        for (int i = 0; i < l.Count; ++i)
        {
          ZDO z = l[i];
          if (z.GetPrefab() == prefabHash)
          {
            count++;
          }
        }
      }

      return count;
    }
    
    /// <summary>
    /// Does the same scan as CountZDOs and returns the same count for the same hash.
    /// </summary>
    private static int GetPrefabCount(int prefabHash)
    {
      int count = 0;
      // Slots in m_objectsBySector can be null, as the check below expects.
      foreach (List<ZDO> l in ZDOMan.instance.m_objectsBySector)
      {
        if (l == null)
        {
          continue;
        }

        for (int i = 0; i < l.Count; ++i)
        {
          // Each ZDO in the sector counts once if its prefab hash matches; a hash no prefab uses
          // gives 0.
          ZDO z = l[i];
          if (z.GetPrefab() == prefabHash)
          {
            count++;
          }
        }
      }

      return count;
    }
    
    
    /// <summary>
    /// Harmony postfix that runs after ZNetScene.Awake, when the scene's prefab table is filled, so
    /// GetPrefab can resolve both the game's cooking stations and this plugin's fish by name.
    /// </summary>
    [HarmonyPatch(typeof(ZNetScene), "Awake")]
    private static class TheFarmerZNetScene_AwakePost_Patch
    {
      /// <summary>
      /// Harmony finds Postfix by name, so it is marked UsedImplicitly.
      /// </summary>
      [UsedImplicitly]
      private static void Postfix(ZNetScene __instance)
      {
        // Returns early when there is no scene or its prefab list is empty, and then adds no
        // conversions.
        if (__instance == null || __instance.m_prefabs == null || __instance.m_prefabs.Count <= 0) return;

        // Both cooking stations are fetched by prefab name, and their GetComponent results are
        // used without a null check, so both names must resolve to prefabs carrying a
        // CookingStation.
        CookingStation staticNormal = __instance.GetPrefab("piece_cookingstation").GetComponent<CookingStation>();
        CookingStation staticIron = __instance.GetPrefab("piece_cookingstation_iron").GetComponent<CookingStation>();

        // Every caught fish in carnes is added as a conversion on both the plain and the iron
        // cooking station, so each fish cooks into the same baked fish on either one. A fish
        // already converted by an earlier ZNetScene.Awake in the session is skipped, so the same
        // conversions are not appended again.
        foreach (KeyValuePair<GameObject, GameObject> item in carnes)
        {
          if (staticNormal.m_conversion.Exists(c => c.m_from != null && c.m_from.name == item.Key.name)) continue;
          // Cook time is 25 for every fish. Both ends are looked up by name in this scene's
          // prefabs rather than taken from carnes, so the conversion points to the scene's
          // registered prefab of that name.
          staticNormal.m_conversion.Add(new CookingStation.ItemConversion
          {
            m_cookTime = 25, m_from = __instance.GetPrefab(item.Key.name).GetComponent<ItemDrop>(),
            m_to = __instance.GetPrefab(item.Value.name).GetComponent<ItemDrop>()
          });

          // The iron station gets an identical conversion, built the same way in the same pass.
          staticIron.m_conversion.Add(new CookingStation.ItemConversion
          {
            m_cookTime = 25, m_from = __instance.GetPrefab(item.Key.name).GetComponent<ItemDrop>(),
            m_to = __instance.GetPrefab(item.Value.name).GetComponent<ItemDrop>()
          });
        }
        
        
        
      }
    }





  }
  
}

/*
 * A Harmony postfix on ObjectDB.Awake adds recipes that turn fish items into FishRaw. The targets
 * are items whose prefab names start with TF1, TF2 or TF3. The cauldron gets a recipe only for TF1
 * items, yielding 1. The prep table gets one for all three, yielding 1, 2 and 3. Each station is
 * looked up through ZNetScene, and if either is not found, that station's recipes are not added.
 */
using HarmonyLib;
using UnityEngine;

namespace TheFisher
{
    /// <summary>
    /// Runs after every ObjectDB.Awake. Recipes are added once to each ObjectDB that has FishRaw.
    /// </summary>
    [HarmonyPatch(typeof(ObjectDB), "Awake")]
    public static class FishRawConversions
    {
        /// <summary>
        /// Holds the last ObjectDB that was processed. A repeated postfix on that same instance
        /// returns early.
        /// </summary>
        private static ObjectDB _initializedDb = null;

        private const string CauldronPrefab = "piece_cauldron";
        private const string PrepTablePrefab = "piece_preptable";

        private static readonly int TF1_Amount = 1;
        private static readonly int TF2_Amount = 2;
        private static readonly int TF3_Amount = 3;

        private static void Postfix(ObjectDB __instance)
        {
            // Garantia contra múltiplas inicializações
            if (_initializedDb == __instance || __instance == null || __instance.GetItemPrefab("FishRaw") == null)
                return;

            // The flag names the ObjectDB that was set up, so a new one (a world loaded after the main
            // menu, or loaded again) gets its own recipes.
            _initializedDb = __instance;

            var fishRaw = __instance.GetItemPrefab("FishRaw");
            // The ?. operator yields null while ZNetScene.instance does not exist, and in that
            // case the station's recipes are not added.
            var cauldron = ZNetScene.instance?.GetPrefab(CauldronPrefab);
            var prepTable = ZNetScene.instance?.GetPrefab(PrepTablePrefab);
            
            if (fishRaw == null) 
            {
                return;
            }

            // Adiciona receitas conforme estações disponíveis
            if (cauldron != null) AddCauldronRecipes(__instance, fishRaw, cauldron);
            if (prepTable != null) AddPrepTableRecipes(__instance, fishRaw, prepTable);

        }

        private static void AddCauldronRecipes(ObjectDB db, GameObject fishRaw, GameObject cauldronPrefab)
        {
            var cauldronStation = cauldronPrefab.GetComponent<CraftingStation>();
            if (cauldronStation == null)
            {
                Debug.LogWarning("[TheFisher] Cauldron missing CraftingStation component!");
                return;
            }

            foreach (var prefab in db.m_items)
            {
                // Only TF1 items get a cauldron recipe.
                if (prefab == null || !prefab.name.StartsWith("TF1")) continue;

                AddFishRecipe(db, prefab, fishRaw, cauldronStation, TF1_Amount);
            }
        }

        private static void AddPrepTableRecipes(ObjectDB db, GameObject fishRaw, GameObject prepTablePrefab)
        {
            var prepStation = prepTablePrefab.GetComponent<CraftingStation>();
            if (prepStation == null) return;

            foreach (var prefab in db.m_items)
            {
                if (prefab == null) continue;

                int amount = 0;
                string name = prefab.name;

                // The prefixes are tested in order. A name such as "TF10x" starts with "TF1", so
                // it yields 1.
                if (name.StartsWith("TF1")) amount = TF1_Amount;
                else if (name.StartsWith("TF2")) amount = TF2_Amount;
                else if (name.StartsWith("TF3")) amount = TF3_Amount;
                else continue;

                AddFishRecipe(db, prefab, fishRaw, prepStation, amount);
            }
        }

        private static void AddFishRecipe(ObjectDB db, GameObject fish, GameObject fishRaw, CraftingStation station, int amount)
        {
            var fishDrop = fish.GetComponent<ItemDrop>();
            var fishRawDrop = fishRaw.GetComponent<ItemDrop>();

            // Both the fish and FishRaw need an ItemDrop, because a recipe refers to ItemDrop
            // components and not to prefabs.
            if (fishDrop == null || fishRawDrop == null) return;

            var recipe = ScriptableObject.CreateInstance<Recipe>();
            // The name includes the fish and the station, so the cauldron and prep table recipes
            // for one fish are distinct.
            recipe.name = $"Recipe_{fish.name}_ToFishRaw_{station.name}";
            recipe.m_item = fishRawDrop;
            recipe.m_amount = amount;
            recipe.m_craftingStation = station;
            recipe.m_resources = new Piece.Requirement[]
            {
                new Piece.Requirement
                {
                    m_resItem = fishDrop,
                    m_amount = 1
                }
            };

            // The recipe is appended without checking whether an equal one already exists.
            db.m_recipes.Add(recipe);
        }
    }
}

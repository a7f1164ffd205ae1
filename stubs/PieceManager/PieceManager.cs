// Stand-in for the PieceManager library. Each piece's prefab is a blank placeholder GameObject with
// a Piece; the library's own Harmony patches hand it to the ZNetScene as it wakes, and, once ObjectDB
// has woken, resolve the required items by name into the Piece's requirements.
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;

namespace PieceManager
{
    /// <summary>
    /// This stub has only Workbench; PieceManager's enum names more tables.
    /// </summary>
    public enum CraftingTable
    {
        Workbench
    }

    public class BuildPiece
    {
        public static readonly List<BuildPiece> registeredPieces = new List<BuildPiece>();

        public readonly GameObject Prefab;
        public readonly BuildPieceCategory Category = new BuildPieceCategory();
        public readonly CraftingStationList Crafting = new CraftingStationList();
        public readonly RequiredResourcesList RequiredItems = new RequiredResourcesList();

        static BuildPiece()
        {
            var harmony = new Harmony("StandIn.PieceManager");
            harmony.Patch(AccessTools.DeclaredMethod(typeof(ZNetScene), "Awake"),
                prefix: new HarmonyMethod(AccessTools.DeclaredMethod(typeof(BuildPiece), nameof(Patch_ZNetSceneAwake))));
            harmony.Patch(AccessTools.DeclaredMethod(typeof(ObjectDB), "Awake"),
                postfix: new HarmonyMethod(AccessTools.DeclaredMethod(typeof(BuildPiece), nameof(Patch_ObjectDBAwake))));
        }

        public BuildPiece(string assetBundleFileName, string prefabName)
        {
            Prefab = new GameObject(prefabName);
            Prefab.AddComponent<Piece>();
            registeredPieces.Add(this);
        }

        private static void Patch_ZNetSceneAwake(ZNetScene __instance) =>
            __instance.m_prefabs.AddRange(registeredPieces.Select(piece => piece.Prefab));

        private static void Patch_ObjectDBAwake(ObjectDB __instance)
        {
            foreach (var piece in registeredPieces)
            {
                var resources = new List<Piece.Requirement>();
                foreach (var required in piece.RequiredItems.Requirements)
                {
                    var item = __instance.GetItemPrefab(required.itemName)?.GetComponent<ItemDrop>();
                    if (item == null)
                    {
                        Debug.LogWarning($"[PieceManager] {piece.Prefab.name}: item {required.itemName} not found");
                        continue;
                    }
                    resources.Add(new Piece.Requirement { m_resItem = item, m_amount = required.amount, m_recover = required.recover });
                }
                // Only m_resources is filled in this stub; PieceManager also gives the piece its
                // crafting station and build category from Crafting and Category.
                piece.Prefab.GetComponent<Piece>().m_resources = resources.ToArray();
            }
        }
    }

    public class BuildPieceCategory
    {
        public string Category { get; private set; }

        public void Set(string category) => Category = category;
    }

    public class CraftingStationList
    {
        public CraftingTable Table { get; private set; }

        public void Set(CraftingTable table) => Table = table;
    }

    public class RequiredResourcesList
    {
        public readonly List<Requirement> Requirements = new List<Requirement>();

        public void Add(string itemName, int amount, bool recover) =>
            Requirements.Add(new Requirement { itemName = itemName, amount = amount, recover = recover });
    }

    public struct Requirement
    {
        public string itemName;
        public int amount;
        public bool recover;
    }
}

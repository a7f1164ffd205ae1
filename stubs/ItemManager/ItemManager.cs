// Stand-in for the ItemManager library. The asset bundle is art that this project doesn't have, so
// each prefab is a blank placeholder GameObject of its name. The library's own Harmony patches hand
// the prefabs to the game: items to ObjectDB, every prefab to the ZNetScene, as each wakes.
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using UnityEngine;

namespace ItemManager
{
    public enum Configurability
    {
        Disabled,
        Stats
    }

    public class Item
    {
        public readonly GameObject Prefab;
        public Configurability Configurable;

        public Item(string assetBundleFileName, string prefabName)
        {
            Prefab = PrefabManager.RegisterPrefab(assetBundleFileName, prefabName);
            Prefab.AddComponent<ItemDrop>().m_itemData.m_dropPrefab = Prefab;
        }
    }

    public static class PrefabManager
    {
        private static readonly List<GameObject> prefabs = new List<GameObject>();

        static PrefabManager()
        {
            var harmony = new Harmony("StandIn.ItemManager");
            harmony.Patch(AccessTools.DeclaredMethod(typeof(ZNetScene), "Awake"),
                prefix: new HarmonyMethod(AccessTools.DeclaredMethod(typeof(PrefabManager), nameof(Patch_ZNetSceneAwake))));
            harmony.Patch(AccessTools.DeclaredMethod(typeof(ObjectDB), "Awake"),
                prefix: new HarmonyMethod(AccessTools.DeclaredMethod(typeof(PrefabManager), nameof(Patch_ObjectDBAwake))));
        }

        public static GameObject RegisterPrefab(string assetBundleFileName, string prefabName)
        {
            var prefab = new GameObject(prefabName);
            prefabs.Add(prefab);
            return prefab;
        }

        private static void Patch_ZNetSceneAwake(ZNetScene __instance) => __instance.m_prefabs.AddRange(prefabs);

        private static void Patch_ObjectDBAwake(ObjectDB __instance) =>
            __instance.m_items.AddRange(prefabs.Where(prefab => prefab.GetComponent<ItemDrop>() != null));
    }
}

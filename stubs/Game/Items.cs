// Stand-in for the game's item and crafting types: ObjectDB, ItemDrop, Recipe, Piece,
// CraftingStation, Inventory and Humanoid, with the message display and localization they use.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;

    public List<GameObject> m_items = new List<GameObject>();
    public List<Recipe> m_recipes = new List<Recipe>();

    private void Awake()
    {
        instance = this;
    }

    public GameObject GetItemPrefab(string name) => m_items.Find(item => item != null && item.name == name);
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class ItemData
    {
        public int m_stack = 1;
        public GameObject m_dropPrefab;
    }
}

public class Recipe : ScriptableObject
{
    public ItemDrop m_item;
    public int m_amount = 1;
    public CraftingStation m_craftingStation;
    public Piece.Requirement[] m_resources = new Piece.Requirement[0];
}

public class Piece : MonoBehaviour
{
    public Requirement[] m_resources = new Requirement[0];

    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount;
        public bool m_recover;
    }
}

public class CraftingStation : MonoBehaviour
{
}

public class Inventory
{
    private readonly List<ItemDrop.ItemData> m_inventory = new List<ItemDrop.ItemData>();

    public void AddItem(ItemDrop.ItemData item) => m_inventory.Add(item);

    public List<ItemDrop.ItemData> GetAllItems() => m_inventory;

    /// <summary>Takes amount from the stack, and drops the entry when none is left.</summary>
    public bool RemoveItem(ItemDrop.ItemData item, int amount)
    {
        if (!m_inventory.Contains(item))
            return false;
        item.m_stack -= amount;
        if (item.m_stack <= 0)
            m_inventory.Remove(item);
        return true;
    }
}

public class Humanoid : MonoBehaviour
{
    /// <summary>The messages shown to this player, localized, newest last.</summary>
    public readonly List<string> m_shownMessages = new List<string>();

    private readonly Inventory m_inventory = new Inventory();

    public void Message(MessageHud.MessageType type, string msg) => m_shownMessages.Add(Localization.instance.Localize(msg));

    public Inventory GetInventory() => m_inventory;
}

public class MessageHud
{
    public enum MessageType
    {
        Center
    }
}

/// <summary>Replaces each $word token by the word held for it; a token it doesn't hold stays.</summary>
public class Localization
{
    private static Localization s_instance;
    private readonly Dictionary<string, string> m_words = new Dictionary<string, string>();

    public static Localization instance => s_instance ??= new Localization();

    public void AddWord(string key, string value) => m_words[key] = value;

    public string Localize(string text) =>
        Regex.Replace(text, @"\$(\w+)", token => m_words.TryGetValue(token.Groups[1].Value, out var word) ? word : token.Value);
}

public interface Hoverable
{
    string GetHoverText();

    string GetHoverName();
}

public interface Interactable
{
    bool Interact(Humanoid user, bool hold, bool alt);

    bool UseItem(Humanoid user, ItemDrop.ItemData item);
}

public class Heightmap
{
    /// <summary>
    /// Here Meadows, Plains and Ocean take the values 0, 1 and 2, unlike the game, where Biome is a
    /// flags enum with Meadows 1, Plains 16 and Ocean 256.
    /// </summary>
    public enum Biome
    {
        Meadows,
        Plains,
        Ocean
    }

    public enum BiomeArea
    {
        Everything
    }
}

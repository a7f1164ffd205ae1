/*
 * Lets the player stock and feed an aquarium piece through the game's hover and interact
 * interfaces. Start builds a name-to-GameObject map of fish groups found under the piece. Using a
 * matching item sends RPC_AddFish to everybody, and each client switches on its own copy of that
 * group. The owner also stores a "fish_<name>" flag in the ZDO, which Start reads back so groups
 * reappear after loading. Interacting sends RPC_FeedFish, which shows the food effect and sends
 * every active fish to it.
 */
using UnityEngine;
using System.Collections.Generic;
using HarmonyLib;

[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
public class AquariumManager : MonoBehaviour, Hoverable, Interactable
{


    [Header("Configuração")]
    public List<MapeamentoPeixe> mapeamentoDePeixes = new List<MapeamentoPeixe>();
    public bool usarDeteccaoAutomatica = true;

    [Header("Efeito de Alimentação")]
    public GameObject foodEffect; // arraste aqui o objeto de partículas/comida

    /// <summary>
    /// Looked up on this object first, then on its parents. If neither has one, the component
    /// disables itself.
    /// </summary>
    private ZNetView m_nview;

    [Header("Textos de Interação")]
    public string m_hoverName = "$piece_aquarium_hoverName";
    public string m_addFishText = "$piece_aquarium_addFishText";
    public string m_feedFishText = "$piece_aquarium_feedFishText";
    public string m_fishAlreadyExistsText = "$piece_aquarium_fishAlreadyExistsText";
    public string m_fishAddedSuccessText = "$piece_aquarium_fishAddedSuccessText";
    public string m_fishNotFoundText = "$piece_aquarium_fishNotFoundText";

    /// <summary>
    /// Keys are object names with "(Clone)" removed and trimmed. The same key is sent in
    /// RPC_AddFish and forms the "fish_" ZDO key, so every client must build identical keys.
    /// </summary>
    private Dictionary<string, GameObject> peixesNoAquario = new Dictionary<string, GameObject>();
    /// <summary>
    /// Makes mapping happen only once per component.
    /// </summary>
    private bool peixesMapeados = false;


    void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        if (m_nview == null)
            m_nview = GetComponentInParent<ZNetView>();

        if (m_nview == null)
        {
            enabled = false;
            return;
        }

        // Registering in Awake means the handlers exist before any RPC for this object can arrive.
        m_nview.Register<string>("RPC_AddFish", RPC_AddFish);
        m_nview.Register("RPC_FeedFish", RPC_FeedFish);
    }

    void Start()
    {
        // Mapeia todos os peixes disponíveis no aquário
        MapearPeixesDoAquario();

        // Carrega o estado dos peixes do ZDO
        if (m_nview != null && m_nview.IsValid())
        {
            // The ZDO is read only after mapping, since CarregarEstadoDosPeixes walks the map.
            CarregarEstadoDosPeixes();
        }

        // Garante que o objeto de comida comece desativado
        if (foodEffect != null)
            foodEffect.SetActive(false);
    }

    void MapearPeixesDoAquario()
    {
        // Returns early if the map is already built.
        if (peixesMapeados) return;

        // Primeiro, mapeia pelos mapeamentos manuais
        if (mapeamentoDePeixes != null && mapeamentoDePeixes.Count > 0)
        {
            foreach (var mapeamento in mapeamentoDePeixes)
            {
                if (mapeamento.objetoDoPeixe == null || string.IsNullOrEmpty(mapeamento.nomeDoItem))
                    continue;

                // For example, "Koi(Clone)" becomes "Koi".
                string nomeObjeto = mapeamento.objetoDoPeixe.name.Replace("(Clone)", "").Trim();

                // The first entry for a name wins. Manual mappings are added before automatic
                // ones, so they take precedence.
                if (!peixesNoAquario.ContainsKey(nomeObjeto))
                    peixesNoAquario.Add(nomeObjeto, mapeamento.objetoDoPeixe);
            }
        }

        // Depois, mapeia automaticamente pelos objetos TF dentro do prefab (incluindo os já na cena)
        if (usarDeteccaoAutomatica)
        {
            // Searches from the network view's transform, which may be a parent, so fish placed
            // beside this component are still found.
            var root = transform;
            if (m_nview != null)
            {
                var nviewTransform = m_nview.transform;
                if (nviewTransform != null)
                    root = nviewTransform;
            }

            var allTransforms = root.GetComponentsInChildren<Transform>(true);
            foreach (var child in allTransforms)
            {
                // Any descendant whose name starts with "TF" is matched case-sensitively,
                // including inactive objects.
                if (child.name.StartsWith("TF"))
                {
                    string nomeObjeto = child.name.Replace("(Clone)", "").Trim();
                    if (!peixesNoAquario.ContainsKey(nomeObjeto))
                        peixesNoAquario.Add(nomeObjeto, child.gameObject);
                }
            }
        }

        peixesMapeados = true;
    }

    public string GetHoverText()
    {
        return Localization.instance.Localize(m_hoverName + "\n[<color=yellow><b>1-8</b></color>] " + m_addFishText + "\n[<color=yellow><b>Use</b></color>] " + m_feedFishText);
    }

    public string GetHoverName() => Localization.instance.Localize(m_hoverName);

    public bool Interact(Humanoid user, bool hold, bool alt)
    {
        // Holding the use key does nothing.
        if (hold) return false;
        if (m_nview == null || !m_nview.IsValid()) return false;

        // Executa para TODOS os clientes
        m_nview.InvokeRPC(ZNetView.Everybody, "RPC_FeedFish");
        user.Message(MessageHud.MessageType.Center,
            Localization.instance.Localize("$piece_aquarium_feed_success_msg"));
        return true;
    }

    public bool UseItem(Humanoid user, ItemDrop.ItemData item)
    {
        if (m_nview == null || !m_nview.IsValid()) return false;
        if (item == null || item.m_dropPrefab == null) return false;

        // Limpa o nome do dropPrefab
        string nomeDoItem = LimparNomeDoItem(item.m_dropPrefab.name);

        // Procura o peixe correspondente no aquário
        string objetoPeixe = EncontrarPeixeNoAquario(nomeDoItem);

        if (objetoPeixe == null)
        {
            // Returning true marks the use as handled, and the item is kept.
            user.Message(MessageHud.MessageType.Center, m_fishNotFoundText);
            return true;
        }

        // Verifica se o peixe já foi adicionado
        string chavePeixe = "fish_" + objetoPeixe;
        // On a client that is not the owner, this reads the last synced copy of the ZDO.
        if (m_nview.GetZDO().GetBool(chavePeixe, false))
        {
            user.Message(MessageHud.MessageType.Center, m_fishAlreadyExistsText);
            return true;
        }

        // Adiciona o peixe
        m_nview.InvokeRPC(ZNetView.Everybody, "RPC_AddFish", objetoPeixe);

        // Remove o item
        user.GetInventory().RemoveItem(item, 1);
        user.Message(MessageHud.MessageType.Center, m_fishAddedSuccessText);

        return true;
    }

    private void RPC_AddFish(long sender, string nomePeixe)
    {
        // Names that are not in this client's map are ignored.
        if (!peixesNoAquario.ContainsKey(nomePeixe)) return;

        var objetoPeixe = peixesNoAquario[nomePeixe];
        if (objetoPeixe == null) return;

        objetoPeixe.SetActive(true);

        // Every client activates the group, but only the owner writes the flag that survives
        // reloads.
        if (m_nview.IsOwner())
        {
            string chavePeixe = "fish_" + nomePeixe;
            m_nview.GetZDO().Set(chavePeixe, true);
        }
    }

    private void RPC_FeedFish(long sender)
    {
        // Ativa o objeto de comida por alguns segundos
        if (foodEffect != null)
        {
            foodEffect.SetActive(true);
            // Cancelling first restarts the 15 s timer, so feeding again extends how long the food
            // is shown.
            CancelInvoke(nameof(DesativarEfeito));
            Invoke(nameof(DesativarEfeito), 15f); // esconde depois de 15 segundos
        }

        foreach (var kvp in peixesNoAquario)
        {
            var objetoPeixe = kvp.Value;
            if (objetoPeixe == null) continue;

            // pega os peixes mesmo se o GameObject estiver desativado na prefab
            var fishes = objetoPeixe.GetComponentsInChildren<AquariumFish>(true);
            if (fishes == null || fishes.Length == 0)
            {
                continue;
            }

            foreach (var fish in fishes)
            {
                if (fish == null)
                {
                    continue;
                }

                // só ativa o nado se o objeto estiver ativo na cena
                if (!fish.gameObject.activeInHierarchy)
                {
                    continue;
                }

                // envia o peixe para o ponto da comida
                if (foodEffect != null)
                {
                    fish.MoveToTarget(foodEffect.transform.position);
                }
            }
        }
    }

    private void DesativarEfeito()
    {
        if (foodEffect != null)
            foodEffect.SetActive(false);
    }

    private string LimparNomeDoItem(string nome)
    {
        // For example, "KoiDrop(Clone)" becomes "koi".
        return nome.Replace("(Clone)", "").Replace("Drop", "").Trim().ToLower();
    }

    private string EncontrarPeixeNoAquario(string nomeDoItem)
    {
        // The first key that equals, contains, or is contained in the cleaned item name is
        // returned. For example, item "koi" matches key "Tank_Koi" because "tank_koi" contains
        // "koi". When names overlap, dictionary order decides which key wins.
        foreach (var kvp in peixesNoAquario)
        {
            string nomePeixe = kvp.Key.Replace("Drop", "").Trim().ToLower();

            if (nomePeixe == nomeDoItem)
                return kvp.Key;

            if (nomePeixe.Contains(nomeDoItem) || nomeDoItem.Contains(nomePeixe))
                return kvp.Key;
        }

        return null;
    }

    private void CarregarEstadoDosPeixes()
    {
        foreach (var kvp in peixesNoAquario)
        {
            string nomePeixe = kvp.Key;
            GameObject objetoPeixe = kvp.Value;

            if (objetoPeixe == null) continue;

            string chavePeixe = "fish_" + nomePeixe;
            bool peixeEstaAtivo = m_nview.GetZDO().GetBool(chavePeixe, false);

            // A name with no stored flag reads false, so that group is switched off.
            objetoPeixe.SetActive(peixeEstaAtivo);
        }
    }
}

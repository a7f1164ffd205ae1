using UnityEngine;

/// <summary>
/// One manual entry of an aquarium: the fish object shown for the item named nomeDoItem.
/// </summary>
[System.Serializable]
public class MapeamentoPeixe
{
    public GameObject objetoDoPeixe;
    public string nomeDoItem;
}

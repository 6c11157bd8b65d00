/*
 * Serialized list of items, each pairing an integer itemID with an itemName.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム
/// </summary>
public class ItemMaster : ScriptableObject
{	
    public List<ItemData> items = new List<ItemData>();

    [System.Serializable]
    public class ItemData
    {
        public int		itemID;
        public string	itemName;
    }
}

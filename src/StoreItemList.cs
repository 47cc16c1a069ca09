/*
 * A ScriptableObject asset that keeps the inspector list of StoreItem entries and indexes them by
 * ID into ItemList when the asset is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Store Item List", menuName = "Store Item List", order = 1)]
public class StoreItemList : ScriptableObject
{
    [SerializeField] private List<StoreItem> StoreItems;
    
    private Dictionary<string, StoreItem> _itemList;
    public Dictionary<string, StoreItem> ItemList
    {
        get { return _itemList; }
    }

    private void OnEnable()
    {
        _itemList = new Dictionary<string, StoreItem>();
        foreach (StoreItem item in StoreItems)
        {
            // Dictionary.Add throws if two entries share an ID.
            _itemList.Add(item.ID, item);
        }
    }
}

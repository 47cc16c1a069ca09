/*
 * Builds three store lists at startup and switches between them as tabs. `Awake` passes each
 * serialized `StoreItem` array to `ProcessStoreItems`. That method sorts the array, adds a
 * persisted `StoreItemData` entry for any ID not yet saved, and creates one GUI prefab per item
 * under the matching parent. Each public `UpdateStore` method later refreshes one list's entries
 * and shows that list's scroll view and underline while hiding the others.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

public class StoreController : MonoSingleton<StoreController> {

    [SerializeField] StoreItem[] _items;
    [SerializeField] StoreItem[] _items2;
    [SerializeField] StoreItem[] _items3;
    [SerializeField] GameObject _guiItemPrefab;
    [SerializeField] Transform _itemsParent;
    [SerializeField] Transform _itemsParent2;    
    [SerializeField] Transform _itemsParent3;

    [SerializeField] GameObject _bikesScroll;
    [SerializeField] GameObject _ridersScroll;
    [SerializeField] GameObject _levelsScroll;

    [SerializeField] GameObject _bikesUnderline;
    [SerializeField] GameObject _ridersUnderline;
    [SerializeField] GameObject _levelsUnderline;

    public StoreItem[] Items { get { return _items; } }
    public StoreItem[] Items2 { get { return _items2; } }

    protected override void Awake () {
        base.Awake();
        ProcessStoreItems(_items, _itemsParent);
        ProcessStoreItems(_items2, _itemsParent2);
        ProcessStoreItems(_items3, _itemsParent3);
    }

    private void ProcessStoreItems (StoreItem[] items, Transform parent) {
        // Sorts the serialized array in place with `StoreItem.CompareTo`; because `Array.Sort` is
        // not stable, items that compare equal may not keep their inspector order.
        Array.Sort(items);

        var iDict = PersistenceEngine.Instance.StoreItems;
        for (int i = 0; i < items.Length; i++) {
            // Saved entries keep their values; only unknown IDs are seeded from the asset's
            // `RVCounter` and `Locked` defaults.
            if (!iDict.ContainsKey(items[i].ID))
            {
                StoreItemData itemData = default(StoreItemData);
                itemData.RVCounter = items[i].RVCounter;
                itemData.Locked = items[i].Locked;
                iDict.Add(items[i].ID, itemData);
            }
            PersistenceEngine.Instance.StoreItems = iDict;

            // Children are created in sorted order, one per item, which the private `UpdateStore`
            // depends on.
            GameObject go = Instantiate(_guiItemPrefab);
            go.transform.SetParent(parent, false);
            go.GetComponent<StoreItemController>().Initialize(items[i]);
        }
    }

    private void UpdateStore (StoreItem[] items, Transform parent) {
        for (int i = 0; i < items.Length; i++)
        {
            // Pairs child index with array index, so the parent's children must stay in the order
            // `ProcessStoreItems` created them.
            parent.GetChild(i).GetComponent<StoreItemController>().UpdateVisuals();
        }
    }

    /// <summary>
    /// Refreshes and shows the first list; `UpdateStore2` and `UpdateStore3` do the same for the
    /// second and third.
    /// </summary>
    public void UpdateStore ()
    {
        UpdateStore(_items, _itemsParent);
        _bikesScroll.SetActive(true);
        _ridersScroll.SetActive(false);

        _bikesUnderline.SetActive(true);
        _ridersUnderline.SetActive(false);
        _levelsUnderline.SetActive(false);

        _levelsScroll.SetActive(false);
    }

    public void UpdateStore2()
    {
        UpdateStore(_items2, _itemsParent2);
        _bikesScroll.SetActive(false);
        _ridersScroll.SetActive(true);

        _bikesUnderline.SetActive(false);
        _ridersUnderline.SetActive(true);
        _levelsUnderline.SetActive(false);

        _levelsScroll.SetActive(false);
    }

    public void UpdateStore3() {
        UpdateStore(_items3, _itemsParent3);
        _bikesScroll.SetActive(false);
        _ridersScroll.SetActive(false);

        _bikesUnderline.SetActive(false);
        _ridersUnderline.SetActive(false);
        _levelsUnderline.SetActive(true);

        _levelsScroll.SetActive(true);
    }
}

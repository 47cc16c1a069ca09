using System;

/// <summary>
/// Saved state of one store item, keyed by its ID in PersistenceEngine.StoreItems.
/// </summary>
[Serializable]
public struct StoreItemData
{
    public bool Locked;
    public int RVCounter;
}

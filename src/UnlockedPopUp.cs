/*
 * Shows the item just unlocked, as stored in CanvasController.Item, and lets the player equip it
 * or close the popup. Awake deactivates the object unless CanvasController.newPrize is set.
 * NewUnlock builds the preview, a spinning 3D model for bikes and riders or a sprite for other
 * types, and writes the unlock condition text. Claim plays the animator's claim trigger;
 * changeToNew equips the item and raises the static change event, while closePopUp only clears the
 * popup. Both exits reset newPrize and return to the title screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class UnlockedPopUp : MenuController
{
    public delegate void UnlockedPopUPEvent();
    /// <summary>
    /// Static, so listeners subscribe without a reference to the popup; it is raised only from
    /// changeToNew.
    /// </summary>
    public static event UnlockedPopUPEvent change;
    public StoreItem Item;
    public StoreItem NewItem;
    public TextMeshProUGUI UnlockText;
    public GameObject PopUP;
    public Transform spawnPos;
    public GameObject currentSpawn;
    public Sprite currentSpawnIMG;
    public GameObject spawned;
    public int itemType;
    public GameObject claim;
    public GameObject select;
    public GameObject continueB;
    public Animator anim;
    public Image _previewImage;

    /// <summary>
    /// The object is deactivated before base.Awake runs, so a popup with no pending prize stays
    /// hidden.
    /// </summary>
    protected override void Awake()
    {
        if (!ShouldEnable())
        {
            gameObject.SetActive(false);
        }
        anim = GetComponent<Animator>();
        base.Awake();
    }


    public bool ShouldEnable()
    {
        return MonoSingleton<CanvasController>.Instance.newPrize;
    }

    public void NewUnlock()
    {
        // Spawns confetti first, then reads the item set by CanvasController, which must be
        // assigned before this is called.
        MonoSingleton<Conffetti>.Instance.spawnConffetti();
        Item = MonoSingleton<CanvasController>.Instance.Item;

        if (Item.ItemType == StoreItem.Type.Bike || Item.ItemType == StoreItem.Type.Rider)
        {
            currentSpawn = Item.Prefab;
            spawned = Instantiate(currentSpawn, spawnPos);
            // Layer 5 is Unity's built-in UI layer; only the model's root and its direct children
            // are moved to it, not deeper descendants.
            spawned.layer = 5;
            foreach (Transform child in spawned.transform)
            {
                child.gameObject.layer = 5;
            }

            if (Item.ItemType == StoreItem.Type.Bike)
            {
                // Bikes and riders are placed the same way: scaled by 42 and set at (-2, 10, -100)
                // under spawnPos.
                spawned.transform.localScale = spawned.transform.localScale * 42;
                spawned.transform.localPosition = new Vector3(-2, 10, -100);
            }

            if (Item.ItemType == StoreItem.Type.Rider)
            {
                spawned.transform.localScale = spawned.transform.localScale * 42;
                spawned.transform.localPosition = new Vector3(-2, 10, -100);
            }
            // A Rotator added at runtime spins the preview around the y axis.
            Rotator r = spawned.AddComponent<Rotator>();
            r.SelectedAxis = Rotator.Axis.y;
            r.Rotate = true;
        }
        else 
        {
            _previewImage.sprite = Item.Sprite;
        }

        // Each unlock condition writes its own threshold into UnlockText. The Wins case stores the
        // item's sprite in currentSpawnIMG instead of its prefab in currentSpawn.
        if (Item.UnlockBy == StoreItem.Unlock.Crashes)
        {
            UnlockText.text = Item.Crashes + " 撞车总数";
            currentSpawn = Item.Prefab;
        }

        if (Item.UnlockBy == StoreItem.Unlock.Flips)
        {
            UnlockText.text = " 一局比赛翻转次数" + Item.Flips;
            currentSpawn = Item.Prefab;
        }

        if (Item.UnlockBy == StoreItem.Unlock.OverallFlips)
        {
            UnlockText.text = Item.OverallFlips + " 全局翻转 ";
            currentSpawn = Item.Prefab;
        }

        if (Item.UnlockBy == StoreItem.Unlock.Score)
        {
            UnlockText.text = "在一局获得 $" + Item.Score;
            currentSpawn = Item.Prefab;
        }

        if (Item.UnlockBy == StoreItem.Unlock.OverallScore)
        {
            UnlockText.text = "$" + Item.OverallScore + " 全部收入";
            currentSpawn = Item.Prefab;
        }

        if (Item.UnlockBy == StoreItem.Unlock.Unlocks)
        {
            UnlockText.text = Item.Unlocks + " 全部解锁";
            currentSpawn = Item.Prefab;
        }

        if (Item.UnlockBy == StoreItem.Unlock.Level)
        {
            UnlockText.text = Item.Level + " 比赛完成";
            currentSpawn = Item.Prefab;
        }

        if (Item.UnlockBy == StoreItem.Unlock.Wins)
        {
            UnlockText.text = Item.Wins + " 比赛胜利";
            currentSpawnIMG = Item.Sprite;
        }

    }

    public void Claim()
    {
        anim.SetTrigger("claim");
    }

    /// <summary>
    /// Clears the prize flag and equips the item by name, as a bike or a rider. It then raises
    /// change and removes the preview.
    /// </summary>
    public void changeToNew()
    {
        MonoSingleton<CanvasController>.Instance.newPrize = false;
        MonoSingleton<CanvasController>.Instance.TransitionToTitleScreen();
        if (Item.ItemType == StoreItem.Type.Bike)
        {
            MonoSingleton<PersistenceEngine>.Instance.ChosenItem = Item.Name;
        }
        if (Item.ItemType == StoreItem.Type.Rider)
        { 
            MonoSingleton<PersistenceEngine>.Instance.ChosenRider = Item.Name;
        }
        if (change != null)
            change();
        UnityEngine.Object.Destroy(spawned);
        UnlockText.text = string.Empty;
        currentSpawnIMG = null;
    }
    /// <summary>
    /// Leaves the chosen bike and rider unchanged and raises no change event; it only clears the
    /// preview and the prize flag and returns to the title screen.
    /// </summary>
    public void closePopUp()
    {
        currentSpawnIMG = null;
        UnityEngine.Object.Destroy(spawned);
        UnlockText.text = string.Empty;
        MonoSingleton<CanvasController>.Instance.newPrize = false;
        MonoSingleton<CanvasController>.Instance.TransitionToTitleScreen();
    }
}

/*
 * Builds one category's item buttons and keeps their locked state in step with unlocks. Start
 * reads or saves the free item count under "freeitems" plus the object's name, registers the
 * refresh callbacks, then spawns the buttons over several frames. In the free version each slot
 * past the free count gets a real button plus a lock icon, which is shown in its place until the
 * game is unlocked. lockedItems, unlockedItems and unlockableItems track these paid slots in the
 * same order, and UnlockFishPermanently and UpdateSelectedLocked depend on that order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Galroza.UI.Binding;

public class SelectItemCreator : MonoBehaviour
{
    public GameObject prefab;
    // some layout's will show the locked item differently (button: lock or camera: locked powerup image) hence the separate prefab
    public GameObject freePrefab;
    public GameObject unlockablePrefab;

    public ItemSelect itemSelect;

    // note: if we have 24 items, but the ui is designed for 20, the last 4 will overflow, so best to be sure the layout can have 24 items
    public int maxItems = 24;
    public int noOfFreeItems = 22;

    /// <summary>
    /// Only the first slot after the free ones is unlockable, and each permanent unlock raises the
    /// free count by this amount.
    /// </summary>
    private int noOfUnlockableItems = 1;

    public Bindable<bool> MaxUnlocked = new Bindable<bool>();

    public bool EnabledUnlocks;

    private List<GameObject> lockedItems = new List<GameObject>();
    private List<GameObject> unlockedItems = new List<GameObject>();
    private List<GameObject> unlockableItems = new List<GameObject>();

    public ItemSelectHelper.ItemType ItemSelectType;

    public void Start()
    {
        var itemCountainer = itemSelect.ItemContainer;
        var total = itemCountainer.transform.childCount;
        // Shown items are capped by both limits: maxItems 24 with 30 children gives 24, and 24
        // with 10 children gives 10.
        var max = Math.Min(maxItems, total);

        MonoSingleton<GameSettings>.Instance.LockActions.Add(UpdateSelectedLocked);
        if (EnabledUnlocks)
        {
            MonoSingleton<FishUnlocker>.Instance.OnBeforeUnlock.AddListener(UnlockFishPermanently);
            MonoSingleton<FishUnlocker>.Instance.OnUnlockCompleted.AddListener(UpdateSelectedLocked);
        }
        if (ZPlayerPrefs.HasKey("freeitems" + name))
        {
            noOfFreeItems = ZPlayerPrefs.GetInt("freeitems" + name);
        }
        else
        {
            ZPlayerPrefs.SetInt("freeitems" + name, noOfFreeItems);
        }

        MaxUnlocked.Value = noOfFreeItems >= max;

        StartCoroutine(SpawnItemIcons());
    }

    public void UnlockFishPermanently()
    {
        var itemCountainer = itemSelect.ItemContainer;
        var total = itemCountainer.transform.childCount;
        var max = Math.Min(maxItems, total);

        var newTotal = Math.Min(max, (noOfFreeItems + noOfUnlockableItems));

        // The unlockable slot's icon is also its locked entry, so it is destroyed only once.
        // unlockedItems keeps its entry, and UpdateSelectedLocked uses that length gap to show the
        // real button.
        for (int i = 0; i < noOfUnlockableItems; i++)
        {
            var locked = lockedItems[i];
            var unlockable = unlockableItems[i];
            if (locked != unlockable)
            {
                Destroy(unlockable);
            }
            
            Destroy(locked);
        }
        lockedItems.RemoveRange(0, noOfUnlockableItems);
        unlockableItems.RemoveRange(0, noOfUnlockableItems);

        // noOfFreeItems is not changed here; UpdateSelectedLocked reloads it from this key.
        ZPlayerPrefs.SetInt("freeitems" + name, newTotal);
        MaxUnlocked.Value = newTotal >= max;
    }

    /// <summary>
    /// Names each button by its index so ItemSelect can map it to a container child. It yields
    /// after indexes 0, 4, 8 and so on, which spreads the work over several frames.
    /// </summary>
    IEnumerator SpawnItemIcons()
    {
        if (ZPlayerPrefs.HasKey("freeitems" + name))
        {
            noOfFreeItems = ZPlayerPrefs.GetInt("freeitems" + name);
        }

        var itemCountainer = itemSelect.ItemContainer;
        var total = itemCountainer.transform.childCount;
        var max = Math.Min(maxItems, total);

        var freeVersion = MonoSingleton<GameSettings>.Instance.FreeVersion;
        var unlockItems = MonoSingleton<GameSettings>.Instance.IsGameUnlocked(false);
        var selectedItems = MonoSingleton<GameSettings>.Instance.GetSelected(ItemSelectType);

		int unlockableCount = unlockablePrefab != null ? noOfUnlockableItems : 0;

        for (int i = 0; i < max; i++)
        {
            var unlocked = Instantiate(prefab);
            unlocked.transform.SetParent(gameObject.transform);
            unlocked.name = i.ToString();
            unlocked.transform.localScale = Vector3.one;
            GameObject locked = null;

            // With 22 free, one unlockable and max 24: indexes 0 to 21 are free, 22 gets the
            // unlockable prefab, and 23 gets freePrefab plus a hidden unlockable twin. Without an
            // unlockable prefab, locked slots start at 22.
            if (freeVersion && i >= (noOfFreeItems + unlockableCount))
            {
                locked = Instantiate(freePrefab);
                locked.transform.SetParent(gameObject.transform);
                locked.name = i.ToString();
                locked.transform.localScale = Vector3.one;
                lockedItems.Add(locked);
                unlockedItems.Add(unlocked);
                locked.SetActive(!unlockItems);
                unlocked.SetActive(unlockItems);

				if (unlockablePrefab != null)
                {
					var unlockable = Instantiate(unlockablePrefab);
					unlockable.transform.SetParent(gameObject.transform);
					unlockable.name = i.ToString();		
					unlockable.transform.localScale = Vector3.one;
					unlockable.SetActive(false);
                    unlockableItems.Add(unlockable);
                }           
            } 
            else if (freeVersion && i >= noOfFreeItems && i < noOfFreeItems + unlockableCount)
            {
                locked = Instantiate(unlockablePrefab);
                locked.transform.SetParent(gameObject.transform);
                locked.name = i.ToString();
                locked.transform.localScale = Vector3.one;
                lockedItems.Add(locked);
                unlockedItems.Add(unlocked);
                unlockableItems.Add(locked);
                locked.SetActive(!unlockItems);
                unlocked.SetActive(unlockItems);
            }
            else if (selectedItems.Contains(i))
            {
                // Only free slots restore saved picks here; paid slots are handled by
                // UpdateSelectedLocked.
                itemSelect.SelectItem(unlocked, true);
            }

            if (i == 0)
            {
                // Index 0 is the item that subclasses reselect when nothing is selected.
                itemSelect.SetDefault(unlocked);
            }

            if (i % 4 == 0)
            {
                yield return null;
            }
        }

        UpdateSelectedLocked(selectedItems);
    }

    /// <summary>
    /// Callback form for LockActions and OnUnlockCompleted; the selection is re-read from
    /// GameSettings.
    /// </summary>
    void UpdateSelectedLocked()
    {
        UpdateSelectedLocked(null);
    }

    /// <summary>
    /// Example with 22 free and max 24, after one permanent unlock: the free count reads 23, so
    /// only slot 0 runs. The lists differ in length, so real button 22 is shown and dropped, and
    /// slot 23's freePrefab icon is replaced by its unlockable twin.
    /// </summary>
    void UpdateSelectedLocked(List<int> selectedFish)
    {
        var freeVersion = MonoSingleton<GameSettings>.Instance.FreeVersion;

        // All locked icons are gone but one real button remains, so it is shown and no longer
        // tracked.
        if (freeVersion && lockedItems.Count == 0 && unlockedItems.Count == 1)
        {
            var lastFish = unlockedItems[0];
            lastFish.SetActive(true);
            unlockedItems.RemoveAt(0);
        }
        // In the full version, or with nothing left locked, the buttons stay as they are.
        if (!freeVersion || lockedItems.Count == 0)
        {
            return;
        }

        if (ZPlayerPrefs.HasKey("freeitems" + name))
        {
            noOfFreeItems = ZPlayerPrefs.GetInt("freeitems" + name);
        }

        var itemCountainer = itemSelect.ItemContainer;
        var total = itemCountainer.transform.childCount;
        var max = Math.Min(maxItems, total);

        var selectedItems = selectedFish ?? MonoSingleton<GameSettings>.Instance.GetSelected(ItemSelectType);

        var unlockItems = MonoSingleton<GameSettings>.Instance.IsGameUnlocked(false);

        // List index i stands for item index i + noOfFreeItems.
        var allUnlocked = max - noOfFreeItems;
        for (int i = 0; i < allUnlocked; i++)
        {
            // When the game is locked the roles swap: locked names the real button and unlocked
            // names the lock icon, so the SetActive calls below hide or show the right one either
            // way.
            var locked = unlockItems ? lockedItems[i] : unlockedItems[i];
            var unlocked = unlockItems ? unlockedItems[i] : lockedItems[i];

            // The length gap left by UnlockFishPermanently makes both variables refer to the real
            // button, so that button ends up shown.
            if (!unlockItems && lockedItems.Count != unlockedItems.Count)
            {
                unlocked = unlockedItems[i];
                unlockedItems.RemoveAt(0);

                if (lockedItems.Count > i && unlockableItems.Count > i)
                {
                    lockedItems[0].SetActive(false);
                    unlockableItems[0].SetActive(true);

                    Destroy(lockedItems[0]);
                    lockedItems[0] = unlockableItems[0];
                }
            }

            if (selectedItems.Contains(i + noOfFreeItems) && unlockItems)
            {
                itemSelect.SelectItem(unlocked, true);
                itemSelect.UnselectItem(locked);
            }

            if (!unlockItems)
            {
                itemSelect.UnselectItem(locked);
                itemSelect.UnselectItem(unlocked);
                locked.SetActive(false);
                unlocked.SetActive(true);
            }
            locked.SetActive(false);
            unlocked.SetActive(true);
        }
    }
}

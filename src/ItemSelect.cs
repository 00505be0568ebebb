/*
 * Tracks which item buttons of one category are selected, tinting them with selectColour and
 * resetting removed ones to white. Each change rebuilds the ids from the button names, saves them
 * in GameSettings under ItemSelectType, then calls OnItemChanged so a subclass can apply the
 * choice. With multiselect off, a new pick replaces the old one and the last pick cannot be
 * cleared. Awake must run before any selection, because it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class ItemSelect : MonoBehaviour
{
    public GameObject ItemContainer;
    private List<GameObject> selectedUI;
    public Color selectColour = Color.green;
    public bool multiselect = true;
    private GameObject defaultItem;
    public ParentalGateAction action;
    public UnityEvent OnUnlockableSelect;
    public ItemSelectHelper.ItemType ItemSelectType;

    protected void Awake()
    {
        selectedUI = new List<GameObject>();
    }

    public void SetDefault(GameObject item)
    {
        defaultItem = item;
    }

    public void SelectDefault()
    {
        SelectItem(defaultItem, true);
    }

    public void UnselectItem(GameObject chosen)
    {
        if (selectedUI.Contains(chosen))
        {
            // In single-select mode the sole pick stays, and no update is sent.
            if (!multiselect && selectedUI.Count == 1)
            {
                return;
            }

            RemoveItem(chosen);
        }

        UpdateSelected(true);
    }

    public void SelectItem(GameObject chosen, bool quiet)
    {
        if (selectedUI.Contains(chosen))
        {
            if (!multiselect && selectedUI.Count == 1)
            {
                return;
            }

            RemoveItem(chosen);
        }
        else
        {
            // For example, picking "3" while "1" is selected leaves only "3".
            if (!multiselect && selectedUI.Count >= 1)
            {
                RemoveItem(selectedUI[0]);
            }
            chosen.GetComponent<Button>().image.color = selectColour;
            selectedUI.Add(chosen);
        }

        UpdateSelected(quiet);
    }

    private void RemoveItem(GameObject chosen)
    {
        chosen.GetComponent<Button>().image.color = Color.white;
        selectedUI.Remove(chosen);
    }

    private void UpdateSelected(bool quiet)
    {
        var updatedSelectedItems = new List<GameObject>();
        var selectedId = new List<int>();
        for (int i = 0; i < selectedUI.Count; i++)
        {
            // Button names are child indexes such as "5"; a name that is not numeric throws
            // FormatException.
            var id = int.Parse(selectedUI[i].name);
            selectedId.Add(id);
            updatedSelectedItems.Add(ItemContainer.transform.GetChild(id).gameObject);
        }

        MonoSingleton<GameSettings>.Instance.SetSelectedItems(selectedId, ItemSelectType, quiet);
        OnItemChanged(updatedSelectedItems, selectedId, quiet);
    }

    /// <summary>
    /// Called after GameSettings is updated; the objects and ids arrive in the same order.
    /// </summary>
    public virtual void OnItemChanged(List<GameObject> selected, List<int> selectedIds, bool quiet)
    {
    }

    public void ShowLockedDialog()
    {
        MonoSingleton<MenuManager>.Instance.ShowParentalGate(action);
    }

    public void SelectUnlockable()
    {
        OnUnlockableSelect.Invoke();
    }
}

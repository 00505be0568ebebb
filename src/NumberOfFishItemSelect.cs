/*
 * Applies the fish-count choice by setting FishPooler's NumberOfFish from the first selected
 * item's NumberOfFishSettings, or reselects the default item when nothing is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class NumberOfFishItemSelect : ItemSelect
{
    public override void OnItemChanged(List<GameObject> selected, List<int> selectedIds, bool quiet)
    {
        base.OnItemChanged(selected, selectedIds, quiet);

        if (selected.Count == 0)
        {
            SelectDefault();
            return;
        }

        MonoSingleton<FishPooler>.Instance.NumberOfFish = selected[0].GetComponent<NumberOfFishSettings>().NumberOfFish;
    }
}

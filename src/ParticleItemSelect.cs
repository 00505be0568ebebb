/*
 * Applies the particle choice by giving ParticlePooler the first selected item's ParticlePlayer as
 * its prefab, or reselects the default item if none is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleItemSelect : ItemSelect
{
    public override void OnItemChanged(List<GameObject> selected, List<int> selectedIds, bool quiet)
    {
        base.OnItemChanged(selected, selectedIds, quiet);

        if (selected.Count == 0)
        {
            SelectDefault();
            return;
        }

        MonoSingleton<ParticlePooler>.Instance.particlePrefab = selected[0].GetComponent<ParticlePlayer>();
    }
}

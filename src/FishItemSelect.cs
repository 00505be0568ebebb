/*
 * When the selection changes with nothing chosen, it selects the default; otherwise it passes
 * every selected fish to FishPooler.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishItemSelect : ItemSelect {

	public override void OnItemChanged (List<GameObject> selected, List<int> selectedIds, bool quiet) {
		base.OnItemChanged (selected, selectedIds, quiet);

		if (selected.Count == 0) {
			SelectDefault();
			return;
		}

		MonoSingleton<FishPooler>.Instance.SetFish(selected);		
	}
}

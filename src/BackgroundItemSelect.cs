/*
 * When the selection changes with nothing selected, it falls back to the default item; otherwise
 * it sends the first selected background's colour and sand colour to GameOptions.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundItemSelect : ItemSelect {

	public override void OnItemChanged (List<GameObject> selected, 
		List<int> selectedIds, bool quiet) {
		base.OnItemChanged(selected, selectedIds, quiet);

		if (selected.Count == 0) {
			SelectDefault();
			return;
		}

		var bSettings = selected[0].GetComponent<BackgroundSettings>();
		MonoSingleton<GameOptions>.Instance.SetTargetColour(bSettings.colour, bSettings.sandColour);
	}
}

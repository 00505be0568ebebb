/*
 * Shows or hides this object by version. In the free version, when unpaid or when either override
 * flag is set, it takes showInFreeVersion; otherwise it takes the opposite. With the defaults, it
 * shows only in an unpaid free version.
 */
using UnityEngine;

public class FreeVersionUI : MonoBehaviour {

	public bool ignorePaidCheck = false;
	public bool showIfAdsEnabled = false;
	public bool showInFreeVersion = true;

	void Start () {
		MonoSingleton<GameSettings>.Instance.ObserveFreeVersionUI(this);
		Refresh();
	}

	public void Refresh() {
		if ((MonoSingleton<GameSettings>.Instance.FreeVersion &&
			!MonoSingleton<GameSettings>.Instance.HasPaidUpgrade()) ||
			(MonoSingleton<GameSettings>.Instance.FreeVersion && ignorePaidCheck) ||
			(MonoSingleton<GameSettings>.Instance.FreeVersion && showIfAdsEnabled)) {

			gameObject.SetActive(showInFreeVersion);
		} else {
			gameObject.SetActive(!showInFreeVersion);
		}
	}
}

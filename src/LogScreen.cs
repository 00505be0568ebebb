/*
 * Logs a screen view named after this GameObject each time it is enabled, waiting frame by frame
 * until the settings singleton exists and its analytics component is active and enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LogScreen : MonoBehaviour {
    public void OnEnable()
    {
        StartCoroutine(SendLog());
    }
    public IEnumerator SendLog()
    {
        while (MonoSingleton<GameSettings>.Instance == null ||
            MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics() == null || !MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().isActiveAndEnabled)
            yield return null;

        MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogScreen(gameObject.name);

    }

}

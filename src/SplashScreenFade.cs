/*
 * Keeps the splash shown for the online SplashFadeTime, then fades alpha by DownTimeSpeed per
 * second. At half opacity it swaps to MainMenu underneath, then finishes the fade and destroys
 * itself; at speed 1 each half takes about 0.5 s.
 */
using System.Collections;
using UnityEngine;

public class SplashScreenFade : MonoBehaviour
{
    public GameObject MainMenu;
    public float DownTimeSpeed = 1f;
    CanvasGroup group;

    IEnumerator Start()
    {
        group = GetComponent<CanvasGroup>();
        yield return new WaitForSeconds(MonoSingleton<OnlineSettings>.Instance.SplashFadeTime.Value);
        while (group.alpha > 0.5f)
        {
            group.alpha -= Time.deltaTime * DownTimeSpeed;
            yield return null;
        }
        MonoSingleton<MenuManager>.Instance.ChangeMenuSilent(MainMenu);
        while (group.alpha > 0f)
        {
            group.alpha -= Time.deltaTime * DownTimeSpeed;
            yield return null;
        }
        Destroy(this.gameObject);
    }
}

/*
 * Activates one scene from a list and deactivates the rest, passing the classic-background setting
 * to each.
 */
using UnityEngine;

public class SceneSettings : MonoSingleton<SceneSettings>
{
    public GameObject[] scenes;

    public void SetScene(int id)
    {
        var classicEnabled = MonoSingleton<GameSettings>.Instance.IsClassicBackgroundEnabled();

        for (var i = 0; i < scenes.Length; ++i)
        {
            bool enable = false;
            if (i == id)
                enable = true;
            // An id outside the array leaves every scene inactive.
            scenes[i].SetActive(enable);
            scenes[i].GetComponent<SceneId>().NormalMode(classicEnabled, enable);
        }

    }

    public void RefreshScene()
    {
        // Uses the first selected scene index from the game settings.
        var selected = MonoSingleton<GameSettings>.Instance.GetSelected(ItemSelectHelper.ItemType.Scene);
        var enableID = selected [0];

        var classicEnabled = MonoSingleton<GameSettings>.Instance.IsClassicBackgroundEnabled();

        for (var i = 0; i < scenes.Length; ++i)
        {
            bool enable = false;
            if (i == enableID)
                enable = true;
            scenes[i].SetActive(enable);
            scenes[i].GetComponent<SceneId>().NormalMode(classicEnabled,enable);
        }


    }
}

using UnityEngine;

public class OpenInitialMenu : MonoBehaviour 
{
	public GameObject MainMenu;
	public GameObject WelcomeMenu;

	void Start () 
    {
		// This is read before the increment, so it counts only earlier launches.
		var launchCount = MonoSingleton<GameSettings>.Instance.GetLaunchCount();
        MonoSingleton<GameSettings>.Instance.IncrementLaunchCount();
	}
}

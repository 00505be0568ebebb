/*
 * Raises the launch count in GameSettings once, when this object starts.
 */
using UnityEngine;

public class OpenInitialMenu : MonoBehaviour 
{
	public GameObject MainMenu;
	public GameObject WelcomeMenu;

	void Start () 
    {
        MonoSingleton<GameSettings>.Instance.IncrementLaunchCount();
	}
}

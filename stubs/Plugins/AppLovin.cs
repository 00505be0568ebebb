// Stand-in for the AppLovin plugin: an interstitial is printed, and the listener object is told,
// by SendMessage to onAppLovinEventReceived, that it was displayed (on the next frame) and then
// hidden (on the frame after).
using UnityEngine;

public static class AppLovin
{
	private static string listenerName;

	public static void InitializeSdk() { Engine.Print("AppLovin: SDK initialized"); }

	public static void SetUnityAdListener(string gameObjectName) { listenerName = gameObjectName; }

	public static void ShowInterstitial()
	{
		Engine.Print("AppLovin: interstitial shown");
		Engine.NextFrame(() =>
		{
			GameObject listener = GameObject.Find(listenerName);
			if (listener == null) return;
			listener.SendMessage("onAppLovinEventReceived", "DISPLAYEDINTER");
			Engine.NextFrame(() => listener.SendMessage("onAppLovinEventReceived", "HIDDENINTER"));
		});
	}
}

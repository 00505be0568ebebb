using UnityEngine;

// These static classes support Android devices vibrating.

public static class VibrationActivity
{
    /// <summary>
    /// These initialize on first use of the class and need an Android player, where the Java
    /// classes exist.
    /// </summary>
    public static AndroidJavaClass activityClass = new AndroidJavaClass("com.izaron.androideffects.vibration.MyMainActivity");
    public static AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    /// <summary>
    /// The current activity is read once, at first access, and then kept.
    /// </summary>
    public static AndroidJavaObject activityObj = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
}

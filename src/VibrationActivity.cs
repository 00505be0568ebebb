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

public static class Vibration
{
    private static AndroidJavaObject vibrator;

    /// <summary>
    /// The current activity's vibrator service, asked for once, on first use.
    /// </summary>
    private static AndroidJavaObject Vibrator
    {
        get
        {
            if (vibrator == null)
            {
                vibrator = VibrationActivity.activityObj.Call<AndroidJavaObject>("getSystemService", "vibrator");
            }
            return vibrator;
        }
    }

    /// <summary>
    /// Only an Android player has the Java classes, so other platforms report no vibrator.
    /// </summary>
    public static bool HasVibrator()
    {
        return Application.platform == RuntimePlatform.Android && Vibrator.Call<bool>("hasVibrator");
    }

    public static void Vibrate(long milliseconds)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Vibrator.Call("vibrate", milliseconds);
        }
    }
}

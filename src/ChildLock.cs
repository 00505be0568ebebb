using UnityEngine;

public class ChildLock : MonoSingleton<ChildLock>
{
    AndroidJavaObject activityTemp;
    AndroidJavaClass jc;

    public void Start()
    {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
            jc = new AndroidJavaClass("com.norravia.kioskmode.KioskActivity");
            activityTemp = jc.GetStatic<AndroidJavaObject>("context");
        }
#endif
    }

    public void TurnImmersiveModeOff()
    {
        StopLock();
    }

    public void TurnImmersiveModeOn()
    {
        StartLock();
    }

    void StopLock()
    {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
            if (activityTemp == null)
            {
                activityTemp = jc.GetStatic<AndroidJavaObject>("context");
            }
            activityTemp.Call("stopLock");
        }
#endif
    }

    void StartLock()
    {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
            if (activityTemp == null)
            {
                activityTemp = jc.GetStatic<AndroidJavaObject>("context");
            }
            activityTemp.Call("startLock");
        }
#endif
    }
}

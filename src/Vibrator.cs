/*
 * Vibrates on touch at most once every minTimeForVibrate seconds, and only when vibration is
 * enabled in settings.
 */
using UnityEngine;

public class Vibrator : MonoBehaviour
{
    public float minTimeForVibrate = 0.1f;
    float minVibrateTimer;

    void Start()
    {
        minVibrateTimer = minTimeForVibrate;
    }

    // Update is called once per frame
    void Update()
    {
        // The timer counts only while below the threshold and resets on any touch, even with
        // vibration off. A held touch at 0.1 s therefore triggers about ten times a second.
        if (minVibrateTimer >= minTimeForVibrate)
        {
            if (Input.touchCount > 0)
            {
                minVibrateTimer = 0f;
                if (MonoSingleton<GameSettings>.Instance.IsVibrationEnabled())
                    Vibration.Vibrate(100L);
            }
        }
        else
        {
            minVibrateTimer += Time.deltaTime;
        }
    }
}

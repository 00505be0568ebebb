/*
 * Rotates this object to match the device's roll while the device is tilted, and when it lies
 * flat, eases the object to the nearest quarter turn of the last roll.
 */
using UnityEngine;

public class AccelerometerRotate : MonoBehaviour {

	public bool inverse = false;
	void Start () {
	}

	public static float RoundOff(float i, float interval) {
		return Mathf.Round(i / interval) * interval;
	}

	/// <summary>
	/// True when the cached pitch lies within leniancy of 90 degrees, so between 60 and 120 with
	/// the default of 30.
	/// </summary>
	public static bool IsFlat(float x, float leniancy = 30) {
		return (MonoSingleton<AccelerometerProcess>.Instance.GetDeviceRotation ().eulerAngles.x < (90.0f + leniancy) &&
				MonoSingleton<AccelerometerProcess>.Instance.GetDeviceRotation ().eulerAngles.x > (90.0f - leniancy) );
	}

	bool detectedTilt = false;
	float zRotation;

	void Update () {
		bool isFlat = IsFlat (MonoSingleton<AccelerometerProcess>.Instance.GetDeviceRotation ().eulerAngles.x);
		Quaternion squareRotation;

		// Not Flat
		if (!isFlat) {
			zRotation = MonoSingleton<AccelerometerProcess>.Instance.GetDeviceRotation ().eulerAngles.z;

			squareRotation = Quaternion.Euler (0.0f, 0.0f, zRotation);
			detectedTilt = true;
			
		// Is Flat
		} else {
			// A last roll of 130 gives Round(1.44) times 90, which is 90; if the device was never
			// tilted, the target is 0.
			float newRot = detectedTilt ? RoundOff (zRotation, 90.0f) : 0.0f;
			squareRotation = Quaternion.Euler (0.0f, 0.0f, newRot);
		} 
			
		transform.rotation = Quaternion.Slerp (transform.rotation, 
			inverse ? Quaternion.Inverse (squareRotation) : squareRotation, 0.2f);
	}
}

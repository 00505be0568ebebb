/*
 * Caches the device rotation each frame so other components can read one shared value.
 */
using UnityEngine;

public class AccelerometerProcess : MonoSingleton<AccelerometerProcess> {
	
	private Quaternion deviceRotation = Quaternion.identity;

	public void Update() {
		deviceRotation = DeviceRotation.Get ();
	}

	public Quaternion GetDeviceRotation() {
		return deviceRotation;
	}
}

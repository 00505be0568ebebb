using UnityEngine;

public static class DeviceRotation
{
	/// <summary>
	/// The device's rotation, read from the accelerometer. Upright it is identity; lying flat,
	/// face up, its pitch (eulerAngles.x) is 90; its roll (eulerAngles.z) is its turn about the
	/// screen's axis, e.g. 90 when turned a quarter to the left.
	/// </summary>
	public static Quaternion Get()
	{
		Vector3 gravity = Input.acceleration;
		float pitch = Mathf.Atan2(-gravity.z, new Vector2(gravity.x, gravity.y).magnitude) * Mathf.Rad2Deg;
		float roll = Mathf.Atan2(-gravity.x, -gravity.y) * Mathf.Rad2Deg;
		return Quaternion.Euler(pitch, 0f, roll);
	}
}

/*
 * Rotates this object about the z axis to follow the device orientation, whenever it changes,
 * using the angle in rotation at the DeviceOrientation's int value.
 */
using UnityEngine;

public class OrientationMatch : MonoBehaviour
{
    public DeviceOrientation previousOrientation;
    public float[] rotation = new[] {0f, 90f, 270f, 180f, 0f, 0f, 0f};

    void Start()
    {
    }

    void Update()
    {
        var currOrientation = Input.deviceOrientation;
        if (currOrientation != previousOrientation)
        {
            previousOrientation = currOrientation;
            transform.rotation = Quaternion.AngleAxis(rotation[(int) previousOrientation], Vector3.forward);
        }
    }
}

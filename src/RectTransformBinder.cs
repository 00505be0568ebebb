/*
 * Exposes the anchorMin and anchorMax of this object's RectTransform as four float properties.
 * Each setter rebuilds the Vector2 so that only one component changes.
 */
using UnityEngine;

public class RectTransformBinder : MonoBehaviour
{
	public float Left
	{
		get { return rectTransform.anchorMin.x; }
		set { rectTransform.anchorMin = new Vector2(value, rectTransform.anchorMin.y); }
	}

	public float Top
	{
		get { return rectTransform.anchorMin.y; }
		set { rectTransform.anchorMin = new Vector2(rectTransform.anchorMin.x, value); }
	}

	public float Right
	{
		get { return rectTransform.anchorMax.x; }
		set { rectTransform.anchorMax = new Vector2(value, rectTransform.anchorMax.y); }
	}
	public float Bottom
	{
		get { return rectTransform.anchorMax.y; }
		set { rectTransform.anchorMax = new Vector2(rectTransform.anchorMax.x, value); }
	}

	/// <summary>
	/// The as cast gives null on a plain Transform, and every property then throws.
	/// </summary>
	private RectTransform rectTransform { get { return transform as RectTransform; } }
}

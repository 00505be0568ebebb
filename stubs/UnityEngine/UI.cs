// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the controls hold and report their
// state (text, colour, sprite, isOn, interactable) and raise their events; nothing is drawn.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		/// <summary>
		/// Reads the Image on this same object and has no setter; in Unity, image is the
		/// targetGraphic cast to Image and can be set, so it may point at an Image elsewhere.
		/// </summary>
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] private bool m_IsOn;

		/// <summary>A change raises onValueChanged; setting the same value does nothing.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		[SerializeField] private string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text == value) return;
				m_Text = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing = Vector2.zero;
	}

	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}

	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	/// <summary>Reads a size from the object's enabled layout elements: the highest priority wins, and among equals the largest value.</summary>
	public static class LayoutUtility
	{
		public static float GetMinWidth(RectTransform rect) { return Get(rect, e => e.minWidth); }
		public static float GetPreferredWidth(RectTransform rect) { return Get(rect, e => e.preferredWidth); }
		public static float GetFlexibleWidth(RectTransform rect) { return Get(rect, e => e.flexibleWidth); }
		public static float GetMinHeight(RectTransform rect) { return Get(rect, e => e.minHeight); }
		public static float GetPreferredHeight(RectTransform rect) { return Get(rect, e => e.preferredHeight); }
		public static float GetFlexibleHeight(RectTransform rect) { return Get(rect, e => e.flexibleHeight); }

		/// <summary>
		/// Unlike Unity, a negative value is not skipped as unset here, and preferred sizes are not
		/// raised to at least the min size.
		/// </summary>
		private static float Get(RectTransform rect, Func<ILayoutElement, float> property)
		{
			var elements = rect.gameObject.GetComponents<ILayoutElement>().Where(e => !(e is Behaviour) || ((Behaviour)e).isActiveAndEnabled).ToArray();
			if (elements.Length == 0) return 0f;
			int priority = elements.Max(e => e.layoutPriority);
			return elements.Where(e => e.layoutPriority == priority).Max(property);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}

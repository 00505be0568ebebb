using UnityEngine;
using UnityEngine.Events;
using Galroza.UI;

namespace Galroza.UI
{
	[AddComponentMenu("Galroza UI/Events/Basic Events")]
	/// <summary> basic unity events </summary>
	public class BasicEvents : MonoBehaviour
	{
		[SerializeField]
		private UnityEvent m_onEnable = new UnityEvent();

		[SerializeField]
		private UnityEvent m_onDisable = new UnityEvent();

		/// <summary>
		/// Fires each time this component or its object becomes active, including right after
		/// Awake.
		/// </summary>
		protected void OnEnable()
		{
			m_onEnable.Invoke();
		}

		/// <summary>
		/// Also fires when the object is destroyed while enabled.
		/// </summary>
		protected void OnDisable()
		{
			m_onDisable.Invoke();
		}
	} // End of class
} // End of namespace

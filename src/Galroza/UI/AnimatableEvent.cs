using UnityEngine;
using UnityEngine.Events;
using Galroza.UI;

namespace Galroza.UI
{
	[AddComponentMenu("Galroza UI/Events/Animatable Event")]
	/// <summary> This class allows you to bind an animation to a unity event for trigger </summary>
	public class AnimatableEvent : MonoBehaviour
	{
		[SerializeField]
		protected NamedUnityEvent[] m_namedEvents;

		/// <summary>
		/// Invokes every entry whose name matches exactly, so duplicate names all fire. A null,
		/// empty or unknown name does nothing.
		/// </summary>
		public void TriggerEvent(string eventName)
		{
			if(string.IsNullOrEmpty(eventName)) return;

			for(int i = 0; i < m_namedEvents.Length; ++i)
			{
				if(m_namedEvents[i].m_eventName == eventName)
				{
					m_namedEvents[i].m_event.Invoke();
				}
			}
		}
	} // End of class
} // End of namespace

using UnityEngine;
using UnityEngine.Events;
using System;

namespace Galroza.UI
{
	/// <summary>
	/// Looked up by exact string in AnimatableEvent.TriggerEvent. Names need not be unique.
	/// </summary>
	[Serializable]
	/// <summary> This class assocates a unity event with a name.  You can use this when you have a large visiblity set to help differentiate the events visually. </summary>
	public class NamedUnityEvent
	{
		/// <summary> The name of this event. </summary>
		public string m_eventName;

		/// <summary> The event for the associated name. </summary>
		public UnityEvent m_event;
	}
}

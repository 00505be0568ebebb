using UnityEngine;
using UnityEngine.Events;
using Galroza.UI;
using System.Collections;
using System.Collections.Generic;

namespace Galroza.UI
{
	[AddComponentMenu("Galroza UI/Events/Delayed Event")]
	/// <summary> This class allows you to trigger a unity event waiting delayTime in real time seconds. </summary>
	public class DelayedUnityEvent : MonoBehaviour
	{
		[SerializeField]
		/// <summary> The real time delay before invoking the event. </summary>
		float m_delayTime;

		[SerializeField]
		/// <summary> The event to invoke after a delay of m_delayTime. </summary>
		private UnityEvent m_event = new UnityEvent();

		/// <summary> Trigger this event, which is done via a coroutine. </summary>
		public void Trigger()
		{
			// Each call starts its own coroutine, so repeated triggers each invoke the event once.
			// Deactivating or destroying this object drops the pending ones.
			StartCoroutine(DoTrigger());
		}

		/// <summary> Coroutine to wait on and then call the event. </summary>
		IEnumerator DoTrigger()
		{
			// A delay of zero or less invokes the event in the same frame, with no wait.
			if(m_delayTime > 0)
			{
				yield return StartCoroutine(TimeDelta.WaitForRealSeconds(m_delayTime));
			}

			m_event.Invoke();
		}
	} // End of class
} // End of namespace

// The UI events.
using System.Reflection;
using Galroza.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UiEventsTests : SceneTest
{
	/// <summary>
	/// These tests build their own objects instead of launching the scene, so the constructor
	/// resets the engine and prefs folder itself.
	/// </summary>
	public UiEventsTests()
	{
		Engine.Reset(Folder);
	}

	/// <summary>
	/// Sets a private field by reflection; GetField gives null for a wrong name, so a renamed field
	/// fails here with a NullReferenceException.
	/// </summary>
	private static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static UnityEvent Event(object target, string field)
	{
		return (UnityEvent)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void NamedBasicDelayedEventsAndButtonHandlersFire()
	{
		int opened = 0, closed = 0, enabled = 0, disabled = 0, delayed = 0;
		// Two entries share the name "open", so one trigger fires both; null and an unknown name
		// fire nothing.
		var named = new[] { new NamedUnityEvent { m_eventName = "open", m_event = new UnityEvent() }, new NamedUnityEvent { m_eventName = "close", m_event = new UnityEvent() }, new NamedUnityEvent { m_eventName = "open", m_event = new UnityEvent() } };
		named[0].m_event.AddListener(() => opened++);
		named[1].m_event.AddListener(() => closed++);
		named[2].m_event.AddListener(() => opened++);
		var animatable = new GameObject("Popup").AddComponent<AnimatableEvent>();
		Set(animatable, "m_namedEvents", named);
		animatable.TriggerEvent("open");
		animatable.TriggerEvent(null);
		animatable.TriggerEvent("shake");
		Assert.True(opened == 2 && closed == 0);

		var go = new GameObject("Panel");
		// The object is inactive when the component is added, so only the later SetActive calls
		// count: two enables and one disable.
		go.SetActive(false);
		var basic = go.AddComponent<BasicEvents>();
		Event(basic, "m_onEnable").AddListener(() => enabled++);
		Event(basic, "m_onDisable").AddListener(() => disabled++);
		go.SetActive(true);
		go.SetActive(false);
		go.SetActive(true);
		Assert.True(enabled == 2 && disabled == 1);

		var delay = go.AddComponent<DelayedUnityEvent>();
		Set(delay, "m_delayTime", 1f);
		Event(delay, "m_event").AddListener(() => delayed++);
		delay.Trigger();
		Run(0.9f);
		Assert.Equal(0, delayed);
		Run(0.2f);
		// With a 1 second delay nothing fires by 0.9 seconds and the event fires once by 1.1.
		Assert.Equal(1, delayed);

		var button = new GameObject("Link").AddComponent<OpenURLButtonHandler>();
		button.URL = "https://www.example.com/fish";
		button.GetComponent<Button>().onClick.Invoke();
		Assert.True(Printed("Application.OpenURL: https://www.example.com/fish"));
		Object.Destroy(button);
		Run(FrameTime);
		button.GetComponent<Button>().onClick.Invoke();
		// After the handler is destroyed and a frame passes, a click opens nothing more, so
		// OpenURL appears once.
		Assert.Equal(1, Count("OpenURL"));
	}

	[Fact]
	public void ADelayedEventWaitsInRealTimeAndDropsWithItsObject()
	{
		int fired = 0;
		var go = new GameObject("Delay");
		var delay = go.AddComponent<DelayedUnityEvent>();
		Set(delay, "m_delayTime", 0.5f);
		Event(delay, "m_event").AddListener(() => fired++);
		Time.timeScale = 0f;
		delay.Trigger();
		delay.Trigger();
		Run(0.6f);
		// With time scale 0 both triggers still fire within 0.6 seconds, so the delay runs on real
		// time and each trigger fires once.
		Assert.Equal(2, fired);
		delay.Trigger();
		go.SetActive(false);
		go.SetActive(true);
		Run(0.6f);
		// Deactivating the object drops the pending trigger.
		Assert.Equal(2, fired);
		Set(delay, "m_delayTime", 0f);
		delay.Trigger();
		// A zero delay fires at once, with no frame run.
		Assert.Equal(3, fired);
	}
}

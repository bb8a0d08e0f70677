/*
 * Keeps one UnityEvent per MyEvent in a static dictionary, created on the first StartListening for
 * that key and never removed; stopping or triggering a key nobody has listened to does nothing.
 */
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Game-wide events: listeners register under a MyEvent and run when it is triggered.
/// </summary>
public static class EventManager
{
	static readonly Dictionary<MyEvent, UnityEvent> events = new Dictionary<MyEvent, UnityEvent>();

	public static void StartListening(MyEvent eventName, UnityAction listener){
		UnityEvent e;
		if (!events.TryGetValue (eventName, out e)) {
			e = new UnityEvent ();
			events.Add (eventName, e);
		}
		e.AddListener (listener);
	}

	public static void StopListening(MyEvent eventName, UnityAction listener){
		UnityEvent e;
		if (events.TryGetValue (eventName, out e)) {
			e.RemoveListener (listener);
		}
	}

	public static void TriggerEvent(MyEvent eventName){
		UnityEvent e;
		if (events.TryGetValue (eventName, out e)) {
			e.Invoke ();
		}
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// Static game event bus. Handlers take the published data, which may be null.
/// </summary>
public static class SimpleBus {

	private static Dictionary<GameEvent, List<Action<Dictionary<string, object>>>> handlers = new Dictionary<GameEvent, List<Action<Dictionary<string, object>>>> ();

	public static void SubscribeGameEvent (GameEvent gameEvent, Action<Dictionary<string, object>> handler) {
		if (!handlers.ContainsKey (gameEvent)) {
			handlers [gameEvent] = new List<Action<Dictionary<string, object>>> ();
		}
		handlers [gameEvent].Add (handler);
	}

	public static void UnSubscribeGameEvent (GameEvent gameEvent, Action<Dictionary<string, object>> handler) {
		if (handlers.ContainsKey (gameEvent)) {
			handlers [gameEvent].Remove (handler);
		}
	}

	/// <summary>
	/// Runs over a copy of the handlers, so a handler may subscribe or unsubscribe meanwhile.
	/// </summary>
	public static void PublishGameEvent (GameEvent gameEvent, Dictionary<string, object> data) {
		if (handlers.ContainsKey (gameEvent)) {
			foreach (Action<Dictionary<string, object>> handler in handlers [gameEvent].ToArray ()) {
				handler (data);
			}
		}
	}
}

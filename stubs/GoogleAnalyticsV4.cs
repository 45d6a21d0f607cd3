// Plain stand-in for the Google Analytics plug-in: nothing is sent, each hit prints one line.
using System;

public class GoogleAnalyticsV4 : UnityEngine.MonoBehaviour {
	public void StartSession() {
		Console.WriteLine("analytics session started");
	}

	public void LogEvent(string category, string action, string label, long value) {
		Console.WriteLine("analytics event " + category + ", " + action + ", " + label + ", " + value);
	}

	public void LogEvent(EventHitBuilder builder) {
		Console.WriteLine("analytics event " + builder.category + ", " + builder.action);
	}

	public void LogScreen(string title) {
		Console.WriteLine("analytics screen " + title);
	}
}

/// <summary>
/// This builder keeps only category and action, while the plug-in's also takes a label and a value.
/// </summary>
public class EventHitBuilder {
	internal string category;
	internal string action;

	public EventHitBuilder SetEventCategory(string eventCategory) {
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction) {
		action = eventAction;
		return this;
	}
}

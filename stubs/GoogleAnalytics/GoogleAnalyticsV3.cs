// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3, ScreenTrack), an analytics
// service: it keeps and prints the session and the events it is given and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>Every event logged in this process, as "category: action".</summary>
	public static readonly List<string> Events = new List<string>();

	public bool sessionStarted;

	public void StartSession()
	{
		sessionStarted = true;
		Engine.Print("[analytics] session started");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Events.Add(eventCategory + ": " + eventAction);
		Engine.Print("[analytics] " + eventCategory + ": " + eventAction);
	}

	public void Dispose()
	{
		sessionStarted = false;
	}
}

public class ScreenTrack : MonoBehaviour { }

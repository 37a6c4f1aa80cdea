using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics events. The analytics service is not here, so each event is written to the log as one
/// line: "Flurry: <event> {key: value, key: value}".
/// </summary>
public class FlurryManager
{
	private static FlurryManager m_globalRef = null;

	public Dictionary<string, string> m_FlurryAttributeDict = new Dictionary<string, string>();
	private Dictionary<string, string> m_flurryDict = new Dictionary<string, string>();

	public static FlurryManager SharedInstance()
	{
		if (m_globalRef == null)
		{
			m_globalRef = new FlurryManager();
		}
		return m_globalRef;
	}

	public Dictionary<string, string> FlurryDict
	{
		get { return m_flurryDict; }
	}

	public void LogEvent(FlurryEventType type, FlurryEvent flurryEvent, bool timed)
	{
		LogEventWithParameter(type, flurryEvent, m_flurryDict, timed);
	}

	public void LogEventWithParameter(FlurryEventType type, FlurryEvent flurryEvent, Dictionary<string, string> parameters, bool timed)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
		{
			pairs.Add(pair.Key + ": " + pair.Value);
		}
		Debug.Log("Flurry: " + flurryEvent.ToString() + " {" + string.Join(", ", pairs) + "}");
	}
}

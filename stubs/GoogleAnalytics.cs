// Stand-in for the Google Analytics plug-in: no service is reached; an event is printed and
// recorded in Host.log.
using UnityEngine;

public class GoogleAnalytics
{
	public static GoogleAnalytics instance = new GoogleAnalytics();

	public void LogEvent(string category, string action)
	{
		Host.Record("event " + category + " / " + action);
	}
}

/*
 * Clicking moves to the next window, except in the quit prompt, where it logs the choice and quits
 * the application.
 */
using UnityEngine;

public class ButtonNext : MonoBehaviour {
	
	public GameObject parentWindow;
	
	public GameObject nextWindow;
	
	void OnClick () {
		
		if(parentWindow.name.Contains("WindowPreClose"))
		{
			GoogleAnalytics.instance.LogEvent("Backpage button click", "Yes (Quit)");
			Application.Quit();
		}
		else
		{
			Instantiate(nextWindow);
			Destroy(parentWindow);
		}
	}
}

/*
 * Clicking logs a rate event, opens the store page and destroys the prompt.
 */
using UnityEngine;

public class ButtonRateMe : MonoBehaviour {
	
	public GameObject parentWindow;
	
	void OnClick () {
		
		GoogleAnalytics.instance.LogEvent("Rate Screen", "Yes");

		string url = "market://details?id=com.i6.TaxiDriverSimulator3D";

		Application.OpenURL(url);
		
		if(parentWindow.name.Contains("WindowPreClose"))
		{
			// Matches ButtonCloseWindow, which also pops a state when closing the quit prompt.
			Singleton<GameManager>.Instance.stateManager.PopState();
		}
		
		Destroy(parentWindow);
	}
}

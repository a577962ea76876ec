/*
 * Clicking closes the window that holds this button, first logging an analytics event chosen by
 * the window's name.
 */
using UnityEngine;

public class ButtonCloseWindow : MonoBehaviour {
	
	public GameObject parentWindow;
	
	void OnClick () {
		
		if(parentWindow.name.Contains("PopupRateMe"))
		{
			GoogleAnalytics.instance.LogEvent("Rate Screen", "No");
		}
		else if(parentWindow.name.Contains("WindowPreClose"))
		{
			GoogleAnalytics.instance.LogEvent("Backpage button click", "No (Resume)");
			// Choosing not to quit also pops the top game state, as ButtonResume does.
			Singleton<GameManager>.Instance.stateManager.PopState();
		}
		
		Destroy(parentWindow);
	}
}

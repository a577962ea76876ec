/*
 * Clicking spawns the configured back window, then destroys the current window.
 */
using UnityEngine;

public class ButtonBack : MonoBehaviour {
	
	public GameObject parentWindow;
	
	public GameObject backWindow;
	
	void OnClick () {
		Instantiate(backWindow);
		Destroy(parentWindow);
	}
}

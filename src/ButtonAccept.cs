/*
 * Clicking opens the level selection window and destroys the window that holds this button.
 */
using UnityEngine;

public class ButtonAccept : MonoBehaviour {
	
	public GameObject parentWindow;
	
	void OnClick () {
		Instantiate(Singleton<GameManager>.Instance.prefabs.windowLevelSelection);
		Destroy(parentWindow);
	}
}

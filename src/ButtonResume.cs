/*
 * Clicking pops the top game state and destroys the pause window.
 */
using UnityEngine;

public class ButtonResume : MonoBehaviour {
	
	public GameObject parentWindow;
	
	void OnClick () {
		
		Singleton<GameManager>.Instance.stateManager.PopState();
		Destroy(parentWindow);
	}
}

/*
 * Clicking resets the time scale from a pause, then reloads the current level.
 */
using UnityEngine;

public class ButtonRetry : MonoBehaviour {
	
	void OnClick () {
		
		Time.timeScale = 1f;
		Singleton<GameManager>.Instance.LoadLevel(Singleton<GameManager>.Instance.currentLevelIndex);
	}
}

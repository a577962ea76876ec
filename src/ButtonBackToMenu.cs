/*
 * Clicking stops the looped running and reverse sounds, sets skipNextAd, resets the time scale and
 * calls BackToMenu.
 */
using UnityEngine;

public class ButtonBackToMenu : MonoBehaviour {
	
	void OnClick () {

		SoundManager.Instance.StopLoopedSound("sfx_running");
		SoundManager.Instance.StopLoopedSound("sfx_reverse");
		Singleton<GameManager>.Instance.skipNextAd = true;
		// Undoes the zero time scale that ButtonPause sets while the game is paused.
		Time.timeScale = 1f;
		Singleton<GameManager>.Instance.BackToMenu();
	}
}

/*
 * Clicking pauses only during the action phase and only once 6.01 seconds have elapsed, the same
 * point ButtonSkipAnim jumps to.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {
	
	public GameObject pauseWindow;
	
	void OnClick () {
		
		if(Singleton<GameManager>.Instance.stateManager.GetCurrentState() == Singleton<GameManager>.Instance.gameStates.actionPhase
		   && Singleton<GameManager>.Instance.GetElapsedTime() >= 6.01f)
		{
			// A zero time scale halts physics and time-scaled updates while the pause window is
			// open.
			Time.timeScale = 0;
			Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.pause);
			Instantiate(pauseWindow);
		}
	}
}

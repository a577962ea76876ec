/*
 * Clicking calls the game manager's BackToMainMenu and does nothing else.
 */
using UnityEngine;

public class ButtonBackToMainMenu : MonoBehaviour {
	
	void OnClick () {

		Singleton<GameManager>.Instance.BackToMainMenu();
	}
}

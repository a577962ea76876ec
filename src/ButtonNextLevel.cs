using UnityEngine;

public class ButtonNextLevel : MonoBehaviour {
	
	void OnClick () {
		
		// The current index is passed unchanged. Indices past the last level return to the menu.
		if(Singleton<GameManager>.Instance.currentLevelIndex <= PlayerInfo.LEVEL_COUNT)
		{
			Singleton<GameManager>.Instance.LoadLevel(Singleton<GameManager>.Instance.currentLevelIndex);
		}
		else
		{
			Singleton<GameManager>.Instance.BackToMenu();
		}
	}
}

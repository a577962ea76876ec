using UnityEngine;

public class ButtonNextLevel : MonoBehaviour {
	
	void OnClick () {
		
		// The current index is passed unchanged. Indices above 20 return to the menu.
		if(Singleton<GameManager>.Instance.currentLevelIndex <= 20)
		{
			Singleton<GameManager>.Instance.LoadLevel(Singleton<GameManager>.Instance.currentLevelIndex);
		}
		else
		{
			Singleton<GameManager>.Instance.BackToMenu();
		}
	}
}

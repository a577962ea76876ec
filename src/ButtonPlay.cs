/*
 * Level-select button that shows a lock or medals depending on whether levelIndex is unlocked, and
 * on click loads that level and closes the selection window.
 */
using UnityEngine;

public class ButtonPlay : MonoBehaviour {
	
	public GameObject parentWindow;
	
	/// <summary>
	/// One-based: the score is read at levelIndex-1 and the index is compared with
	/// currentUnlockedLevel.
	/// </summary>
	public int levelIndex;
	
	public GameObject lockedSprite;
	
	public UISprite medalSprite01;
	public UISprite medalSprite02;
	public UISprite medalSprite03;
	
	void Start()
	{
		// A level is locked when its index exceeds currentUnlockedLevel; for example, with 3
		// unlocked, level 4 shows the lock and hides its medals.
		if(PlayerInfo.currentUnlockedLevel < levelIndex)
		{
			lockedSprite.SetActive(true);
			medalSprite01.gameObject.SetActive(false);
			medalSprite02.gameObject.SetActive(false);
			medalSprite03.gameObject.SetActive(false);
		}
		else
		{
			lockedSprite.SetActive(false);
			medalSprite01.gameObject.SetActive(true);
			medalSprite02.gameObject.SetActive(true);
			medalSprite03.gameObject.SetActive(true);
		}
		// Medal sprites are set even when locked but stay hidden; a score of 2 changes the first
		// two, and the third keeps its scene sprite.
		if(PlayerInfo.levelScore[levelIndex-1] == 3)
		{
			medalSprite01.spriteName = "medalSmall";
			medalSprite02.spriteName = "medalSmall";
			medalSprite03.spriteName = "medalSmall";
		}
		else if(PlayerInfo.levelScore[levelIndex-1] == 2)
		{
			medalSprite01.spriteName = "medalSmall";
			medalSprite02.spriteName = "medalSmall";
		}
		else if(PlayerInfo.levelScore[levelIndex-1] == 1)
		{
			medalSprite01.spriteName = "medalSmall";
		}
	}
	
	void OnClick () {
		
		// This is the same unlock test as in Start, so clicks on locked levels do nothing.
		if(PlayerInfo.currentUnlockedLevel >= levelIndex)
		{
			Singleton<GameManager>.Instance.LoadLevel(levelIndex);
			Destroy(parentWindow);
		}
	}
}

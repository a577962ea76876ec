/*
 * Clicking toggles sound, keeping the sprites, the game manager's sound volume, NGUI's sound
 * volume and the PlayerInfo flag in step.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour {
	
	public UISprite spriteOn;
	public UISprite spriteOff;
	
	/// <summary>
	/// Shows the sprite that matches the stored flag before any click.
	/// </summary>
	void Start()
	{
		if(PlayerInfo.soundOn)
		{
			spriteOn.gameObject.SetActive(true);
			spriteOff.gameObject.SetActive(false);
		}
		else
		{
			spriteOn.gameObject.SetActive(false);
			spriteOff.gameObject.SetActive(true);
		}
	}
	
	void OnClick () {

		if(PlayerInfo.soundOn)
		{

			Singleton<GameManager>.Instance.soundVolume = 0;
			// NGUI keeps its own volume for UI sounds, so it is set alongside the game manager's.
			NGUITools.soundVolume  = 0;
			PlayerInfo.soundOn = false;
			
			spriteOn.gameObject.SetActive(false);
			spriteOff.gameObject.SetActive(true);

		}
		else
		{
			Singleton<GameManager>.Instance.soundVolume = 1;
			NGUITools.soundVolume  = 1;
			PlayerInfo.soundOn = true;
			
			spriteOn.gameObject.SetActive(true);
			spriteOff.gameObject.SetActive(false);
		}

	
		// SaveValues runs after either branch, so both directions of the toggle are saved.
		PlayerInfo.SaveValues();

	}
}

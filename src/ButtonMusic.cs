/*
 * Clicking toggles music, keeping the on and off sprites, the game manager's music volume and the
 * PlayerInfo flag in step.
 */
using UnityEngine;

public class ButtonMusic : MonoBehaviour {
	
	public UISprite spriteOn;
	public UISprite spriteOff;
	
	/// <summary>
	/// Shows the sprite that matches the stored flag, so the button is correct before any click.
	/// </summary>
	void Start()
	{
		if(PlayerInfo.musicOn)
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

		if(PlayerInfo.musicOn)
		{
			Singleton<GameManager>.Instance.musicVolume = 0;
			PlayerInfo.musicOn = false;
			
			spriteOn.gameObject.SetActive(false);
			spriteOff.gameObject.SetActive(true);
		}
		else
		{
			Singleton<GameManager>.Instance.musicVolume = 1;
			PlayerInfo.musicOn = true;
			
			spriteOn.gameObject.SetActive(true);
			spriteOff.gameObject.SetActive(false);
		}

		// SaveValues runs after either branch, so both directions of the toggle are saved.
		PlayerInfo.SaveValues();
	}
}

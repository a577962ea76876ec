/*
 * Switches the shared currentGear between 0 and 1, by click or while key 1 or 2 is held, showing
 * the matching sprite and notifying OnGearShift listeners.
 */
using UnityEngine;

public class ButtonShiftBox : MonoBehaviour {
	
	public UISprite forward;
	public UISprite reverse;
	
	/// <summary>
	/// Optional listener, null-checked and invoked after each click or held-key frame.
	/// </summary>
	public ButtonShiftEventDelegate OnGearShift;
	
	// Use this for initialization
	void Start () {
		
		// Gear 1 shows the reverse sprite and gear 0 the forward one; any other value leaves both
		// sprites as set in the scene.
		if(Singleton<GameManager>.Instance.currentGear == 1)
		{
			forward.gameObject.SetActive(false);
			reverse.gameObject.SetActive(true);
		}
		else if(Singleton<GameManager>.Instance.currentGear == 0)
		{
			forward.gameObject.SetActive(true);
			reverse.gameObject.SetActive(false);
		}
	}
	
	void OnClick()
	{
		// A gear other than 0 or 1 is left unchanged here, but listeners are still called.
		if(Singleton<GameManager>.Instance.currentGear == 0)
		{
			Singleton<GameManager>.Instance.currentGear = 1;
			forward.gameObject.SetActive(false);
			reverse.gameObject.SetActive(true);
		}
		else if(Singleton<GameManager>.Instance.currentGear == 1)
		{
			Singleton<GameManager>.Instance.currentGear = 0;
			forward.gameObject.SetActive(true);
			reverse.gameObject.SetActive(false);
		}
		if(OnGearShift != null)
		{
			OnGearShift();
		}
	}
	
	void Update()
	{
		// GetKey is true on every frame the key is held, so OnGearShift fires on each of those
		// frames, not once per press.
		if(Input.GetKey(KeyCode.Alpha1))
		{
			Singleton<GameManager>.Instance.currentGear = 0;
			forward.gameObject.SetActive(true);
			reverse.gameObject.SetActive(false);
			if(OnGearShift != null)
			{
				OnGearShift();
			}
		}
		// If both keys are held, this check runs second, so gear 1 wins.
		if(Input.GetKey(KeyCode.Alpha2))
		{
			Singleton<GameManager>.Instance.currentGear = 1;
			forward.gameObject.SetActive(false);
			reverse.gameObject.SetActive(true);
			if(OnGearShift != null)
			{
				OnGearShift();
			}
		}
	}
}

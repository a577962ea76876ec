/*
 * On the first contact with a GROUND-tagged object, waits half a second and then pushes the game's
 * defeat state.
 */
using UnityEngine;
using System.Collections;

public class TransportMe : MonoBehaviour {

	/// <summary>
	/// Set when the coroutine starts, so later ground contacts don't push defeat again.
	/// </summary>
	private bool defeatCoroutineStarted = false;

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == "GROUND" && !defeatCoroutineStarted)
		{
			StartCoroutine(DefeatCoroutine());
			defeatCoroutineStarted = true;
		}
	}

	IEnumerator DefeatCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.defeat);
	}

}

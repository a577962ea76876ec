/*
 * When a VEHICLE-tagged object enters, adds to its checkpoint count, plays a sound and destroys
 * this checkpoint so it counts once.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "VEHICLE")
		{
			other.gameObject.GetComponent<Vehicle>().PassCheckPoint();
			SoundManager.Instance.PlaySound("sfx_checkpoint");

			Destroy(gameObject);
		}
	}

}

/*
 * Once activated, each physics step sets velocity to 1.5 units per second along forward, until any
 * collision clears the flag.
 */
using UnityEngine;

public class ObstacleVehicle : MonoBehaviour {

	public bool isActivated = false;

	void FixedUpdate () {

		if (isActivated)
		{
			rigidbody.velocity = transform.forward * 1.5f;
		}
	}

	void OnCollisionEnter()
	{
		isActivated = false;
	}

}

/*
 * Sets isVehicleOver when a VEHICLE_COLLIDER-tagged collider enters this trigger and clears it
 * when such a collider leaves.
 */
using UnityEngine;

public class CollisionPoint : MonoBehaviour {

	public bool isVehicleOver = false;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "VEHICLE_COLLIDER")
		{
			isVehicleOver = true;			
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "VEHICLE_COLLIDER")
		{
			isVehicleOver = false;			
		}
	}

}

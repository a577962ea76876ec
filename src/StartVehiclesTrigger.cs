/*
 * When a VEHICLE_COLLIDER-tagged collider enters, sets isActivated on the ObstacleVehicle of every
 * listed object.
 */
using UnityEngine;

public class StartVehiclesTrigger : MonoBehaviour {

	public GameObject[] vehiclesToStart;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "VEHICLE_COLLIDER")
		{
			foreach (GameObject g in vehiclesToStart)
			{
				g.GetComponent<ObstacleVehicle>().isActivated = true;
			}
		}
	}
}

/*
 * Spins around its local forward axis in proportion to the speed of the VEHICLE-tagged object
 * found at Start. At speed 20, that is -5 radians per second, about -286 degrees per second.
 */
using UnityEngine;

public class Rotor : MonoBehaviour {

	private GameObject parentVehicle;
	private float speedFactor = -0.25f;

	void Start () {
		parentVehicle = GameObject.FindGameObjectWithTag("VEHICLE");
	}

	void Update () {
		transform.Rotate(Vector3.forward, Time.deltaTime * parentVehicle.rigidbody.velocity.magnitude * speedFactor * Mathf.Rad2Deg);
	}
}

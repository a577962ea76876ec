/*
 * Stores an AI car reference and two power values; Start and both trigger handlers have empty
 * bodies.
 */
using UnityEngine;

public class BrakeZone : MonoBehaviour {

    public GameObject AICar;
    public float brakingPower = 20.0f;
    public float enginePower = 20.0f;

	void Start () {
	
	}

    void OnTriggerEnter(Collider other)
    {
    }

    void OnTriggerExit(Collider other)
    {
    }
}

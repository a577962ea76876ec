using UnityEngine;

public class RotatingTractor : MonoBehaviour {

	public float RotationSpeed = -1;

	// Update is called once per frame
	void Update () {
		// RotationSpeed is in radians per second, converted to degrees for Rotate.
		transform.Rotate( Vector3.up, Time.deltaTime * RotationSpeed * Mathf.Rad2Deg );
	}
}

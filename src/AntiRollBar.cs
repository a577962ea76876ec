/*
 * Each physics step measures how far each wheel's suspension is extended, from 0 (compressed) to 1
 * (extended), and treats a wheel off the ground as 1. It then pushes the two wheel positions in
 * opposite directions by the difference times AntiRoll. For example, travels 0.3 and 0.7 give 2000
 * along the left wheel's up and 2000 down at the right wheel.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour
{
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    public float AntiRoll = 5000.0f;
    
	private void FixedUpdate()
    {
        var hit = new WheelHit();
        float travelL = 1.0f;
        float travelR = 1.0f;
        
		bool groundedL = WheelL.GetGroundHit(out hit);
        if (groundedL)
        {
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
        }
        
		bool groundedR = WheelR.GetGroundHit(out hit);
        if (groundedR)
        {
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
        }
        
		var antiRollForce = (travelL - travelR) * AntiRoll;
        
		if (groundedL)
            rigidbody.AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position);
        if (groundedR)
            rigidbody.AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position);
    }
}

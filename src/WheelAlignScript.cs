using UnityEngine;

public class WheelAlignScript : MonoBehaviour {
	
	public WheelCollider CorrespondingCollider;
	public GameObject SlipPrefab;
	public float RotationValue = 0.0f;
	
	public WheelEventDelegate OnLoseGround;
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
	 	hit = new RaycastHit();
		
		/*we use the collider's center, not position for the wheel center,
		because sometimes the collider's center is offsetted in it's object space, not being located at the origin.*/
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
		 
		// The ray reaches suspension plus radius. On a hit the mesh sits one radius above the
		// contact. On a miss it hangs at full suspension.
		if ( Physics.Raycast(ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit,
			                CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius) ) {
			transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		
		}
		else {
			transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		
		}
	
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler (RotationValue, CorrespondingCollider.steerAngle, 0.0f);
		// rpm * 6 is degrees per second. The 0.25 factor slows the visible spin to a quarter.
		RotationValue += CorrespondingCollider.rpm * 0.25f * (360.0f / 60.0f) * Time.deltaTime;
		
		WheelHit wheelHit;
		wheelHit = new WheelHit();
		if(CorrespondingCollider.GetGroundHit(out wheelHit))
		{
			// A skid prefab spawns every frame while sideways slip is above 1.5.
			if(Mathf.Abs(wheelHit.sidewaysSlip) > 1.5f && SlipPrefab)
			{ 
				Instantiate(SlipPrefab, wheelHit.point, Quaternion.identity);	
			}		
		}
		else
		{
			RaycastHit groundHit;
			// Fires every frame the collider has no contact and no ground lies within 1 unit
			// below.
			if(!Physics.Raycast(transform.position, new Vector3(0, -1, 0), out groundHit) || groundHit.distance > 1f)
			{
				if(OnLoseGround != null)
					OnLoseGround();
			}
		}
	}
}

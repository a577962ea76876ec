using UnityEngine;

/// <summary>
/// Holds two fixed intro shots taken from the vehicle, then follows the target.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	public LayerMask layerToCheck;
	
	private float shakeInt = 0;
	
	
	private float decrease = 5f;
	private float magnitude = 0.025f;
	
	private CameraModes currentCameraMode;
	private Vector3 startPos;
	private Vector3 targetPos;
	private Quaternion startRotation;
	private Quaternion targetRotation;
	
	private Vehicle vehicle;

	/// <summary>
	/// The vehicle is looked up once. A scene without a Vehicle fails on the next line.
	/// </summary>
	void Start()
	{
		currentCameraMode = CameraModes.OpenDoor;
		vehicle = GameObject.FindObjectOfType(typeof(Vehicle)) as Vehicle;
		Vector3 cameraPos = vehicle.cameraTransform1.position;
		
		startPos = new Vector3(cameraPos.x, cameraPos.y + 5f, cameraPos.z);
		
		startRotation = vehicle.cameraTransform1.rotation;
		startRotation.SetLookRotation(vehicle.transform.position - startPos, Vector3.up);
	}
	
	void FixedUpdate () {
		switch(currentCameraMode)
		{
		case CameraModes.OpenDoor:
			transform.position = vehicle.cameraTransformOpenDoor.position;
			transform.rotation = vehicle.cameraTransformOpenDoor.rotation;
			// OpenDoor shot until 2.01 s, LoadPatient shot until 6.26 s, then Normal follow.
			if(Singleton<GameManager>.Instance.GetElapsedTime() >= 2.01f)
			{
				currentCameraMode = CameraModes.LoadPatient;
			}
			break;
		case CameraModes.LoadPatient:
			transform.position = vehicle.cameraTransformLoadPatient.position;
			transform.rotation = vehicle.cameraTransformLoadPatient.rotation;
			if(Singleton<GameManager>.Instance.GetElapsedTime() >= 6.26f)
			{
				currentCameraMode = CameraModes.Normal;
			}
			break;
		case CameraModes.Normal:
		// Without a target the camera stays where it was.
		if (!target)
			return;
		
		// Calculate the current rotation angles
		float	wantedRotationAngle = target.eulerAngles.y;
		float	wantedHeight = target.position.y + height;
		float	currentRotationAngle = transform.eulerAngles.y;
		float	currentHeight = transform.position.y;
		 
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		 
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		 
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (target.transform.eulerAngles.x, currentRotationAngle, target.transform.eulerAngles.z);
		 
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Pitch and roll come straight from the target. Only yaw is damped, e.g. 3 * 0.02 s closes
		// 6% of the gap each step.
		transform.position -= currentRotation * Vector3.forward * distance;
		 
		// Always look at the target
		
		transform.LookAt (target);
		
		// Height is added along the camera's own up after LookAt.
		transform.position += transform.up * height;

		// Shake decays in proportion to itself. At a 0.02 s step, 0.25 drops to 0.225.
		if(shakeInt < 0)
			shakeInt = 0;
		if(shakeInt != 0)
			shakeInt -= 1 * decrease * shakeInt * Time.deltaTime;
		
		Quaternion transformRotation = transform.rotation;
		if(shakeInt > 0)
		{
			// Each rotation component moves randomly by up to magnitude * shakeInt, which is
			// 0.00625 at full shake.
			transformRotation.x += Random.Range(-magnitude*shakeInt,magnitude*shakeInt);
			transformRotation.y += Random.Range(-magnitude*shakeInt,magnitude*shakeInt);
			transformRotation.z += Random.Range(-magnitude*shakeInt,magnitude*shakeInt);
		}
			
		transform.rotation = transformRotation;
		
			break;
		}
		
	}
	
	/// <summary>
	/// Resets the shake to 0.25 rather than adding to it.
	/// </summary>
	public void CameraShake()
	{
		shakeInt = 0.25f;
	}
}

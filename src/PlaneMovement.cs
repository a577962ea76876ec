/*
 * Flies a rigidbody as a plane. FixedUpdate turns a throttle target into a smoothed forward force,
 * sets drag from horizontal speed, and adds lift from forward speed. It also smooths bank, pitch
 * and yaw toward targets set by keys or by the Set methods. A coroutine casts a ray downward every
 * 0.1 seconds to update distanceFromGround, which scales bank and pitch input and raises or lowers
 * the landing gear per level. earthbound changes throttle smoothing, the minimum throttle and the
 * lift gain.
 */
using UnityEngine;
using System.Collections;

public class PlaneMovement : MonoBehaviour
{
	#region constants

	private const float INITIAL_THROTTLE_SPEED = 37500;
	private const float MAX_THROTTLE_SPEED = 75000;
	private const float MIN_AIR_THROTTLE_SPEED = 5000;
	
	private const float MAX_BANKING_ANGLE = 40;
	private const float MAX_PITCH_ANGLE = 20;
	private const float MAX_YAW_ANGLE = 0;
	private const float MAX_PLANE_SPEED = 20;
	private const float MAX_PLANE_SPEED_FOR_ROTATION = 100;
	private const float MIN_DRAG = 0;
	private const float MAX_DRAG = 5;
	private const float MAX_VELOCITY = 200;

	#endregion

	#region public

	//Each level has different maximum altitude
	private float[] planeHeightByLevel = new float[]{4,4,4,
													4,4,4,
													4,4,4,
													4,4,4,
													4,4,4,
													6,6,6,
													6,6};

	public bool startFlying = false;
	public LayerMask colisionLayerMask;

	#endregion

	#region private

	/// <summary>
	/// throttleSpeed is the target with no bound; dampedthrottleSpeed chases it and is the force
	/// actually applied.
	/// </summary>
	private float throttleSpeed = 0.0f;
	private float planeSpeed = 0.0f;
	private float clampedPlaneSpeed = 0.0f;
	private float dampedthrottleSpeed = 0.0f;

	private float bankingRotation = 0.0f;
	private float dampedRotation = 0.0f;
	private float pitchTorque = 0.0f;
	private float yawTorque = 0.0f;
	private float yawFromRotationTorque = 0.0f;
	private float dampedYaw = 0.0f;
	private float dampedPitch = 0.0f;

	private Rigidbody myRigidBody;
	private float distanceFromGround = 0;
	
	public float throttleForce = 1.0f;
	public float liftForce = 1.0f;
	public float bankingForce = 1.0f;
	public float pitchForce = 1.0f;
	public float yawForce = 1.0f;
	
	public bool earthbound = false;
	private bool wheelsUp = false;
	private bool playingEngineSound = false;
	public Animation raisedWheelsAnim;
	
	#endregion

	private void Start()
	{
		myRigidBody = rigidbody;

		StartCoroutine (CheckLandingGearRoutine ());

		if (startFlying)
		{
			throttleSpeed = INITIAL_THROTTLE_SPEED;
			dampedthrottleSpeed = throttleSpeed;
			dampedthrottleSpeed = Mathf.Clamp(dampedthrottleSpeed, 0.0f, MAX_THROTTLE_SPEED);
			myRigidBody.AddForce(transform.forward * dampedthrottleSpeed);
			Vector3 horizontalVelocity = new Vector3(myRigidBody.velocity.x, 0, myRigidBody.velocity.z);
			myRigidBody.drag = Mathf.Lerp(MIN_DRAG, MAX_DRAG, horizontalVelocity.magnitude / MAX_VELOCITY);
			myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude, 0.0f, 50.0f));
			earthbound = false;
			StartCoroutine(WaitAndPlaySounds());
		}
		else
		{
			earthbound = true;
			throttleSpeed = 0.0f;
			myRigidBody.velocity = Vector3.zero;
		}
	}

	private void FixedUpdate()
	{
		planeSpeed = myRigidBody.velocity.magnitude;
		clampedPlaneSpeed = Mathf.Clamp(planeSpeed, 0, MAX_PLANE_SPEED);
		
		//throttle
		if (Input.GetKey(KeyCode.UpArrow))
		{
			throttleSpeed += throttleForce * 5.0f;
		}
		
		if (Input.GetKey(KeyCode.DownArrow))
		{
			throttleSpeed -= throttleForce * 5.0f;
		}
		if (earthbound)
		{
			// Inside FixedUpdate, Time.deltaTime is the fixed step. With a 0.02 step, the lerp
			// factor is 0.002 on the ground and 0.005 in the air, so the first step from 0 toward
			// 37500 on the ground adds 75.
			dampedthrottleSpeed = Mathf.Lerp(dampedthrottleSpeed, throttleSpeed, Time.deltaTime * 0.1f);
		}
		else
		{
			dampedthrottleSpeed = Mathf.Lerp(dampedthrottleSpeed, throttleSpeed, Time.deltaTime * 0.25f);
		}
		
		// In the air the force never drops below 5000, even with throttle at zero.
		dampedthrottleSpeed = Mathf.Clamp(dampedthrottleSpeed, earthbound ? 0.0f : MIN_AIR_THROTTLE_SPEED, MAX_THROTTLE_SPEED);
		
		myRigidBody.AddForce(transform.forward * dampedthrottleSpeed);
		
		// The takeoff sound starts once, on the first nonzero throttle; the looped sound follows
		// 6.59 seconds later.
		if (!startFlying && throttleSpeed != 0 && !playingEngineSound)
		{
			SoundManager.Instance.PlaySound("sfx_takeOffStart", gameObject);
			StartCoroutine(StartTakeOffLoop());
			playingEngineSound = true;
		}
		//lift
		Vector3 horizontalVelocity = new Vector3(myRigidBody.velocity.x, 0, myRigidBody.velocity.z);
		
		// Drag rises linearly with horizontal speed: 100 gives 2.5, and 200 or more gives 5
		// because Lerp clamps its factor.
		myRigidBody.drag = Mathf.Lerp(MIN_DRAG, MAX_DRAG, horizontalVelocity.magnitude / MAX_VELOCITY);
		
		if (earthbound)
		{
			// Lift uses forward speed times 0.1 on the ground or 1.25 in the air, capped at 30. A
			// forward speed of 20 gives 2 on the ground and 25 in the air.
			myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude * 0.1f, 0.0f, 30.0f));
		}
		else
		{
			myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude * 1.25f, 0.0f, 30.0f));
		}
		
		// Maps the roll angle from 0..360 to -180..180, so 350 becomes -10.
		float adjustedZRotation = transform.rotation.eulerAngles.z > 180.0f ? transform.rotation.eulerAngles.z - 360.0f : transform.rotation.eulerAngles.z;
		
		dampedRotation = Mathf.Lerp(dampedRotation, bankingRotation, Time.deltaTime * 2.0f);
		transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, dampedRotation);
		
		// When the actual roll matches the bank direction, yaw grows with the square of roll. With
		// roll 20, speed 20 and yawForce 1, this gives -20; otherwise it decays toward 0.
		if (bankingRotation >= 0)
		{
			if (adjustedZRotation > 0)
			{
				yawFromRotationTorque = -yawForce * clampedPlaneSpeed * adjustedZRotation * adjustedZRotation * 0.0025f;
			}
			else
			{
				yawFromRotationTorque = Mathf.Lerp(yawFromRotationTorque, 0, Time.deltaTime * 5.0f);
			}
		}
		else if (bankingRotation < 0)
		{
			if (adjustedZRotation < 0)
			{
				yawFromRotationTorque = yawForce * clampedPlaneSpeed * -adjustedZRotation * -adjustedZRotation * 0.0025f;
			}
			else
			{
				yawFromRotationTorque = Mathf.Lerp(yawFromRotationTorque, 0, Time.deltaTime * 5.0f);
			}
		}
		// pitchTorque keeps its last value when neither key is held.
		if(Input.GetKey(KeyCode.W))
		{
			pitchTorque = pitchForce * clampedPlaneSpeed * clampedPlaneSpeed * 0.02f;
		}
		else if(Input.GetKey(KeyCode.S))
		{
			pitchTorque = -pitchForce * clampedPlaneSpeed * clampedPlaneSpeed * 0.02f;
		}
		
		dampedPitch = Mathf.Lerp(dampedPitch, pitchTorque, Time.deltaTime * 2.0f);
		// The smoothed pitch is written straight into the x angle, so pitchTorque acts as a target
		// angle in degrees.
		transform.eulerAngles = new Vector3(dampedPitch, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
		
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			yawTorque = -yawForce * clampedPlaneSpeed;
		}
		else if(Input.GetKey(KeyCode.RightArrow))
		{
			yawTorque = yawForce * clampedPlaneSpeed;
		}
		dampedYaw = Mathf.Lerp(dampedYaw, yawFromRotationTorque + yawTorque , Time.deltaTime * 5.0f);
		
		// A dampedYaw of 20 turns the plane by 0.002 radians, about 0.115 degrees, per step.
		transform.Rotate(Vector3.up, dampedYaw * 0.0001f * Mathf.Rad2Deg);
	}

	public void SetThrottleSpeed(float percentage)
	{
		throttleSpeed = MAX_THROTTLE_SPEED * percentage;
	}

	public void SetBankingRotation(float percentage)
	{
		if (percentage != 0)
		{
			// Within 10 units of the ground, bank is scaled by speed / 300. Full input at speed 60
			// gives 8 degrees instead of 40.
			if(distanceFromGround<10){
				bankingRotation = percentage * MAX_BANKING_ANGLE * (myRigidBody.velocity.magnitude / 300.0f);
			}else{
				bankingRotation = percentage * MAX_BANKING_ANGLE;
			}
		}
		else
		{
			yawFromRotationTorque = 0;
			bankingRotation = 0;
		}
	}

	public void SetPitchTorque(float percentage)
	{
		// The ray reaches only 10 units and a miss stores 30, so near-ground pitch uses distances
		// 0 to 10. For levels below 10, full input gives 4 at the ground and about 9.3 at 10
		// units; otherwise it gives the full 20.
		if (distanceFromGround < 30) 
		{
			if(Singleton<GameManager>.Instance.currentLevelIndex<10)
			{
				pitchTorque = percentage * MAX_PITCH_ANGLE * 0.2f * (1.0f+ distanceFromGround/7.5f);
			}
			else
			{
				pitchTorque = percentage * MAX_PITCH_ANGLE * 0.2f * (1.0f + distanceFromGround / 15.5f);
			}
		}else{
			pitchTorque = percentage * MAX_PITCH_ANGLE;
		}
	}

	public void SetYawTorque(float torque)
	{
		// Inputs inside ±0.015 give no yaw; outside, the yaw is half the keyboard yaw, with the
		// input's sign.
		if (torque < -0.0150f || torque > 0.0150f)
		{
			yawTorque = yawForce * clampedPlaneSpeed * Mathf.Sign (torque) * 0.5f;
		}
		else
		{
			yawTorque = 0.0f;
		}
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "OBSTACLE")
		{
			// Touching an obstacle sets earthbound, lowering lift gain and allowing throttle force
			// to reach 0; leaving it clears the flag.
			earthbound = true;
			StartCoroutine(ShakeRoutine());
		}
	}
	
	private void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.tag == "OBSTACLE")
		{
		earthbound = false;
		}
	}

	private IEnumerator ShakeRoutine()
	{
		yield return new WaitForSeconds(0.1f);
		
		if (earthbound)
		{
			Camera.main.GetComponent<SmoothFollow>().CameraShake();
		}
	}

	private IEnumerator CheckLandingGearRoutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			// The ray starts 0.1 above the pivot and points along the plane's down axis.
			Ray r  = new Ray(transform.position + new Vector3(0.0f, 0.1f, 0.0f), transform.up * -1);
			RaycastHit hit;
			
			if (Physics.Raycast(r, out hit, 10.0f, colisionLayerMask))
			{
				distanceFromGround = hit.distance;
			}
			else
			{
				distanceFromGround = 30;
			}
			// The level's height limit is read at index currentLevelIndex - 1. The gear clip plays
			// forward once when the plane rises above it and backward once when it comes back
			// below.
			if (distanceFromGround>planeHeightByLevel[Singleton<GameManager>.Instance.currentLevelIndex-1])
			{
				
				if (!wheelsUp)
				{
					raisedWheelsAnim ["subidaDeRuedas"].speed = 1.0f;
					raisedWheelsAnim.Play();
					wheelsUp = true;
				}
			}
			else if (wheelsUp)
			{
				wheelsUp = false;
				raisedWheelsAnim["subidaDeRuedas"].speed = -1.0f;
				raisedWheelsAnim.Play();
			}
		}
	}

	private IEnumerator WaitAndPlaySounds()
	{
		yield return new WaitForSeconds(2.0f);
		playingEngineSound = true;
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
	}

	private IEnumerator StartTakeOffLoop()
	{
		yield return new WaitForSeconds(6.59f);
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
		playingEngineSound = true;
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves the vehicle by shifting its transform each physics step. The wheel colliders only supply
/// steer angles and rpm.
/// </summary>
public class PlayerVehicle : MonoBehaviour {
	private const float MaxWheelRPM = 1500f;
	private const float LOOP_SOUND_TIME = 2.7f;
	
	private const float DEFAULT_BRAKE_TORQUE = 30.0f;
	private const float ACTIVE_BRAKE_TORQUE = 40.0f;
	
	private const float MAX_STEER_ANG = 2800.0f;
	
	private const float STEER_ADJUSTMENT_FACTOR = 0.05f;
	private const float BRAKE_TIME = 1f;
	
	/// <summary>
	/// Wheel Collider instance in this gameobject.
	/// </summary>
	public WheelCollider FrontLeftWheel;
	/// <summary>
	/// Wheel Collider instance in this gameobject.
	/// </summary>
	public WheelCollider FrontRightWheel;
	/// <summary>
	/// Wheel Collider instance in this gameobject.
	/// </summary>
	public WheelCollider RearLeftWheel;
	/// <summary>
	/// Wheel Collider instance in this gameobject.
	/// </summary>
	public WheelCollider RearRightWheel;
	
	/// <summary>
	/// The engine torque of this car.
	/// </summary>
	public float EngineTorque = 90f;
	/// <summary>
	/// The max engine R.P.M of this car.
	/// </summary>
	public float MaxEngineRPM = 3000f;
	/// <summary>
	/// The minimum engine R.P.M. of this car.
	/// </summary>
	public float MinEngineRPM = 1000f;
	
	/// <summary>
	/// The passengers.
	/// </summary>
	private List<GameObject> passengers;
	
	/// <summary>
	/// The gear ratio for each gear of this car.
	/// </summary>
	public float[] GearRatio;
	/// <summary>
	/// Specify the current gear of this car in this field.
	/// </summary>
	public int CurrentGear = 0;
	
	/// <summary>
	/// Specify the current engine R.P.M. of this car in this field.
	/// </summary>
	private float EngineRPM;
	
	/// <summary>
	/// All four wheels start with DEFAULT_BRAKE_TORQUE.
	/// </summary>
	private void Start ()
	{
		passengers = new List<GameObject>();
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		RearLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		RearRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
	}
	
	private bool startSoundPlayed = false;
	private float lerpTimeFront;
	private float lerpTimeRear;
	private float kinematicSpeed;
	
	private void FixedUpdate ()
	{
		// Driving starts only in the action phase after 6.51 s, after the follow camera has
		// switched to Normal at 6.26 s.
		if(Singleton<GameManager>.Instance.stateManager.GetCurrentState() == Singleton<GameManager>.Instance.gameStates.actionPhase
		   && Singleton<GameManager>.Instance.GetElapsedTime() >= 6.51f)
		{
			// Engine sounds start once for each vehicle instance.
			if(!startSoundPlayed)
			{
				SoundManager.Instance.PlaySound("sfx_engineStart", gameObject);
				SoundManager.Instance.PlayLoopedSound("sfx_running", Singleton<GameManager>.Instance.soundVolume);
				startSoundPlayed = true;
			}
			
			if(Singleton<GameManager>.Instance.accelerating)
			{
				// Held input changes speed by 5 per second. Without input, speed loses 1% per
				// fixed step. The clamp of ±13 means full speed from rest takes 2.6 s.
				kinematicSpeed += Time.deltaTime * 5f;
			}
			else if(Singleton<GameManager>.Instance.reversing)
			{
				kinematicSpeed -= Time.deltaTime * 5f;
			}
			else
			{
				kinematicSpeed *= 0.99f;
			}
			
			kinematicSpeed = Mathf.Clamp(kinematicSpeed, -13, 13);
	
			// The sign and size of the accumulated wheel rotation are split. The size is capped at
			// MAX_STEER_ANG, so the wheel angle is at most 2800 * 0.05 = 140 degrees.
			float sign = Mathf.Sign(-Singleton<GameManager>.Instance.acumWheelRotation);
			float wheelRotationSize = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);
			float maxsteer = (rigidbody.velocity.magnitude > 5) ? MAX_STEER_ANG : MAX_STEER_ANG;
			float setAngle = sign * Mathf.Clamp(wheelRotationSize, 0, maxsteer);
			
			// Rolling forward (rpm >= 0) steers the front wheels and gives the rear wheels 0.5 s
			// to ease back to zero. Rolling backward steers the rear wheels the opposite way and
			// eases the front wheels.
			if(FrontLeftWheel.rpm >= 0) 
			{
				FrontLeftWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * setAngle;
				FrontRightWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * setAngle;
				lerpTimeRear = 0.5f;
				lerpTimeFront = 0.0f;
			}
			else if(FrontLeftWheel.rpm < 0)
			{
				lerpTimeFront = 0.5f;
				lerpTimeRear = 0.0f;
				RearLeftWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * setAngle);
				RearRightWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * setAngle);
			}
			lerpTimeRear -= Time.deltaTime;
			lerpTimeFront -= Time.deltaTime;
			
			// The lerp factor is the time left, so each step pulls the angle toward zero by a
			// shrinking fraction.
			if(lerpTimeRear > 0.0f)
			{
				RearLeftWheel.steerAngle = Mathf.Lerp(RearLeftWheel.steerAngle, 0, lerpTimeRear);
				RearRightWheel.steerAngle = Mathf.Lerp(RearRightWheel.steerAngle, 0, lerpTimeRear);
			}
			if(lerpTimeFront > 0.0f)
			{
				FrontLeftWheel.steerAngle = Mathf.Lerp(FrontLeftWheel.steerAngle, 0, lerpTimeFront);
				FrontRightWheel.steerAngle = Mathf.Lerp(FrontRightWheel.steerAngle, 0, lerpTimeFront);
			}
		
			// Yaw scales with speed, so there is no turning at rest and turns flip in reverse.
			// Example: angle 10, speed 10 gives about 0.87 per step.
			transform.Rotate(Vector3.up, FrontRightWheel.steerAngle* kinematicSpeed * Mathf.Deg2Rad * 0.5f);
			
			// Speed is in units per second along the vehicle's forward axis.
			transform.position += transform.forward * Time.deltaTime * kinematicSpeed;
		}
	}
	
	/// <summary>
	/// At max RPM this picks the lowest gear that keeps rpm * ratio under the maximum. At min RPM
	/// it picks the highest gear that keeps it above the minimum. If no gear fits, the gear stays.
	/// </summary>
	private void ShiftGears ()
	{
		int AppropriateGear = CurrentGear;
		if (EngineRPM >= MaxEngineRPM) {
			AppropriateGear = CurrentGear;
			for (int i = 0; i < GearRatio.Length; i++) {
					
				if (FrontLeftWheel.rpm * GearRatio [i] < MaxEngineRPM) {
					AppropriateGear = i;
					break;
				}
			}
			CurrentGear = AppropriateGear;
		}
		if (EngineRPM <= MinEngineRPM) {
			AppropriateGear = CurrentGear;
			for (int j = GearRatio.Length -1; j >= 0; j--) {
				if (FrontLeftWheel.rpm * GearRatio [j] > MinEngineRPM) {
					AppropriateGear = j;
					break;
				}
			}
			CurrentGear = AppropriateGear;
		}
	}
	
	public void PressBrake()
	{
	}
	
	/// <summary>
	/// Halves velocity every frame for BRAKE_TIME seconds, then zeroes it and restores the front
	/// brake torque. Dividing by a BRAKE_TIME of 1 leaves the values unchanged.
	/// </summary>
	private IEnumerator BrakeRoutine()
	{
		float elapsedTime = 0;
		while(elapsedTime < BRAKE_TIME)
		{
			elapsedTime += Time.deltaTime /BRAKE_TIME;
			FrontLeftWheel.brakeTorque += 0.25f * (Time.deltaTime /BRAKE_TIME);
			FrontRightWheel.brakeTorque += 0.25f * (Time.deltaTime /BRAKE_TIME);
			
			rigidbody.velocity *= 0.5f;
			yield return null;
		}
		rigidbody.velocity = Vector3.zero;
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
	}
	
	/// <summary>
	/// Only the front wheels get 1000 torque. It stays until something resets it.
	/// </summary>
	public void FullStop()
	{
		FrontLeftWheel.brakeTorque = 1000f;
		FrontRightWheel.brakeTorque = 1000f;
		CurrentGear = 0;
	}
	
	public void ReleaseBrake()
	{
	}
	
	public float GetRPM()
	{
		return EngineRPM;
	}
	
	public void AddPassenger(GameObject passenger)
	{
		passengers.Add(passenger);
	}
	
	public int GetPassengerCount()
	{
		return passengers.Count;
	}
	
	/// <summary>
	/// Last added is first returned. Returns null when there are no passengers.
	/// </summary>
	public GameObject GetPassenger()
	{
		if(passengers.Count > 0)
		{
			GameObject temp = passengers[passengers.Count - 1];
			passengers.RemoveAt(passengers.Count - 1);
			return temp;
		}
		return null;
	}
}

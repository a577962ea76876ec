/*
 * Plays a scripted pickup and then hands the car to physics. Update steps through animSate: spawn
 * the client, move the kinematic car to Waypoint1 and then Waypoint2, slide the client in, close
 * the door and restore physics. CHECKPOINT-tagged triggers switch waypoints and open the door.
 * Obstacle hits play crash effects and push defeat after half a second.
 */
using UnityEngine;
using System.Collections;

public class Vehicle : MonoBehaviour {
	
	private const float PLAYER_VEHICLE_Y = 0.239f;
	
	public GameObject cameraTarget;
	public Transform cameraTransform1;
	public Transform cameraTransform2;
	public Transform cameraTransformOpenDoor;
	public Transform cameraTransformLoadPatient;
	public Transform Waypoint1;
	public Transform Waypoint2;
	public Animator doorAnim;
	public GameObject clientPrefab;
	public Transform clientPositionHolder;
	
	private GameObject patient;
	private float speed;
	private Transform currentWaypoint;
	private Quaternion startRotation;
	private float startY;
	
	public AnimState animSate;
	
	private bool doorOpened = false;
	private int checkPointCount = 0;
	
	void Start () {
		animSate = AnimState.start;
		
		doorAnim.StopPlayback();
		doorAnim.speed = 0.0f;
		
		// The waypoints are unparented so they stay in place instead of moving with the car.
		Waypoint1.transform.parent = null;
		Waypoint2.transform.parent = null;
		startRotation = transform.rotation;
		startY = transform.position.y;
		
		currentWaypoint = Waypoint1;
	}
	
	void Update () {
		if (animSate == AnimState.start && Singleton<GameManager>.Instance.GetElapsedTime() >= 0.01f) {
			//instanciar cliente
			patient = GameObject.Instantiate(clientPrefab) as GameObject;
			patient.transform.position = clientPositionHolder.position;
			patient.transform.rotation = clientPositionHolder.rotation;
			patient.GetComponent<Animator>().Play("CallTaxiNuevo");
			// Kinematic so the scripted movement isn't fought by physics until closeDoor turns it
			// off.
			rigidbody.isKinematic = true;
			animSate = AnimState.moveToClient;
		} else if (animSate == AnimState.moveToClient) {
			transform.forward = Vector3.Lerp(transform.forward, (currentWaypoint.position - transform.position), Time.deltaTime * 0.5f);
			// Moves 0.1 units per frame regardless of frame time, and the next line holds the
			// height at startY.
			transform.position += (currentWaypoint.position - transform.position).normalized * 0.1f;
			transform.position = new Vector3(transform.position.x, startY, transform.position.z);
		} else if (animSate == AnimState.loadClient) {
			// The client slides toward the car's left by 0.01 per frame until it is within 0.75 of
			// the car's centre.
			patient.transform.position += -transform.right * 0.01f;
			
			if (Vector3.Distance(transform.position, patient.transform.position) < 0.75f)
			{
				animSate = AnimState.closeDoor;
			}
		} else if (animSate == AnimState.closeDoor) {
			if (doorOpened){
				doorAnim.StopPlayback();
				doorAnim.Play("doorClose");
				doorOpened = false;
			}
			
			if (patient != null)
				patient.SetActive(false);

			// In the normal state Update does nothing further, and the rotation and height go back
			// to their starting values.
			animSate = AnimState.normal;
			transform.rotation = startRotation;
			transform.position = new Vector3(transform.position.x, startY, transform.position.z);
			rigidbody.isKinematic = false;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "OBSTACLE")
		{
			SoundManager.Instance.PlaySound("sfx_crash", gameObject);
			EffectManager.PlayUnparentedEffect(Singleton<GameManager>.Instance.prefabs.fxCrash, collision.contacts[0].point);
			StartCoroutine(CrashCoroutine());
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "CHECKPOINT")
		{
			// The first checkpoint retargets Waypoint2. The second leaves moveToClient, which
			// stops the scripted motion, and opens the door.
			if (currentWaypoint == Waypoint1)
			{
				currentWaypoint = Waypoint2;
				collider.gameObject.SetActive(false);
			}
			else if (currentWaypoint == Waypoint2)
			{
				collider.gameObject.SetActive(false);
				animSate = AnimState.loadClient;
				doorAnim.speed = 1.0f;
				doorAnim.Play("doorOpen");
				doorOpened = true;

				if (patient != null)
				{
					patient.GetComponent<Animator>().Play("WalkNuevo");
				}
			}
		}
	}

	IEnumerator CrashCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.defeat);
	}
	
	/// <summary>
	/// Counts the checkpoints the taxi has passed.
	/// </summary>
	public void PassCheckPoint()
	{
		checkPointCount++;
	}

	public int GetCheckPointCount()
	{
		return checkPointCount;
	}
}

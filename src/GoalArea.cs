using UnityEngine;
using System.Collections;

public class GoalArea : MonoBehaviour {

	public CollisionPoint[] collisionPoints;
	private GameObject vehicle;
	/// <summary>
	/// Guards against pushing victory once per frame in the goal.
	/// </summary>
	private bool victoryCoroutineStarted = false;

	void Start () {
		vehicle = GameObject.FindGameObjectWithTag("VEHICLE");
	}
	
	/// <summary>
	/// Wins only when every collision point is covered and the vehicle is slower than 5 units per
	/// second.
	/// </summary>
	void Update () {
		bool vehicleInGoal = true;

		foreach (CollisionPoint c in collisionPoints)
		{
			if (!c.isVehicleOver)
			{
				vehicleInGoal = false;
			}
		}

		if (vehicleInGoal)
		{
			if (vehicle.rigidbody.velocity.magnitude < 5.0f && !victoryCoroutineStarted)
			{
				// Started once, so victory is pushed a single time.
				StartCoroutine(WaitAndSetVictory());
				victoryCoroutineStarted = true;
			}
		}
	}

	IEnumerator WaitAndSetVictory()
	{
		yield return new WaitForSeconds(0.5f);
		Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
	}

}

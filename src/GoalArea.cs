using UnityEngine;
using System.Collections;

public class GoalArea : MonoBehaviour {

	public CollisionPoint[] collisionPoints;
	private GameObject vehicle;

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
			if (vehicle.rigidbody.velocity.magnitude < 5.0f)
			{
				// Starts a new coroutine each frame the condition holds, so victory can be pushed
				// more than once.
				StartCoroutine(WaitAndSetVictory());
			}
		}
	}

	IEnumerator WaitAndSetVictory()
	{
		yield return new WaitForSeconds(0.5f);
		Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
	}

}

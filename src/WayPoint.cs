using UnityEngine;

public class WayPoint : MonoBehaviour {

	/// <summary>
	/// Shared across all waypoints; the last one awoken with isStart set wins.
	/// </summary>
	public static WayPoint start;
	public WayPoint next;
	public bool isStart;

	private Vector3 CalculateTargetPosition(Vector3 position)
	{
		//If next waypoint is close enough, head towards that one instead of the current
		if (Vector3.Distance(transform.position, position) < 6)
		{
			return next.transform.position;
		}
		return transform.position;
	}

	void Awake()
	{
		if (!next)
		{
			Debug.Log("This waypoint is not connected,you need to set the next waypoint!" , this);
		}

		//If it's the first then bind him
		if (isStart)
		{
			start = this;
		}
	}

	
	/// <summary>
	/// Red cubes mark waypoints and green lines show the chain in the editor.
	/// </summary>
	void OnDrawGizmos () {
		Gizmos.color = new Color(1, 0, 0, 0.3f);
		Gizmos.DrawCube(transform.position, new Vector3(5, 5, 5));

		if (next)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position, next.transform.position);
		}
	}
}

/*
 * Moves a car around a loop of WayPoint objects with no player input. Start makes this car ignore
 * collisions with every other AIVehicle, collects the route from the waypoint nearest the car,
 * then starts a coroutine that repeats every 0.02 seconds. Each pass computes steering and
 * throttle toward the current waypoint and moves on to the next one when close. The rigidbody and
 * rotation change only while isActivated is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIVehicle : MonoBehaviour
{
    public bool isActivated;
    private Collider myCollider;


    public GameObject waypointContainer;
    public float speedModifier = 5f;

    private List<Transform> waypoints;
    private int currentWaypoint;

    //inputs
    private float inputSteer;
    private float inputTorque;

    /// <summary>
    /// Awake runs before any Start, so each vehicle's collider is set before other vehicles ask for
    /// it; a child BoxCollider is used when the root has no collider.
    /// </summary>
    private void Awake()
    {
		if (gameObject.collider != null)
		{
			myCollider = gameObject.collider;
		}
		else
		{
			myCollider = gameObject.GetComponentInChildren<BoxCollider>();
		}
    }

    void Start()
    {
        AIVehicle[] vehicles = FindObjectsOfType(typeof(AIVehicle)) as AIVehicle[];

        foreach (AIVehicle v in vehicles)
        {
            if (v != this)
            {
                Physics.IgnoreCollision(GetMyCollider(), v.GetMyCollider());
            }
        }

        GetWaypoints();
        StartCoroutine(FakeUpdate());
    }

    void GetWaypoints()
    {
        Transform[] wayPointTransform = waypointContainer.GetComponentsInChildren<Transform>();
        waypoints = new List<Transform>();

        int closestIndex = 0;
        float closestDistance = float.MaxValue;

        for (int i = 0; i < wayPointTransform.Length; i++)
        {
            // GetComponentsInChildren also returns the container's own Transform, which is skipped
            // here.
            if (wayPointTransform[i] != waypointContainer.transform && Vector3.Distance(wayPointTransform[i].position, transform.position) < closestDistance)
            {
                closestIndex = i;
                closestDistance = Vector3.Distance(wayPointTransform[i].position, transform.position);
            }
        }

        WayPoint waypoint = wayPointTransform[closestIndex].gameObject.GetComponent<WayPoint>();
        WayPoint start = waypoint;
        // Follows next links until a link is missing or the loop returns to where it began, so a
        // closed loop is added once, in driving order.
        do
        {
            waypoints.Add(waypoint.transform);
            waypoint = waypoint.next;
        }
        while (waypoint != null && waypoint != start);
    }

    private IEnumerator FakeUpdate()
    {
        while (true)
        {
            NavigateTowardsWaypoint();

            if (isActivated)
            {
                rigidbody.velocity = transform.forward * inputTorque * speedModifier;
                transform.Rotate(transform.up, inputSteer * Mathf.Rad2Deg);
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    private void NavigateTowardsWaypoint()
    {
        Vector3 relativeVector = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z));

        // Values use the normalized direction. A target at local (0,0,10) gives steer 0 and torque
        // 1, and one at (10,0,0) gives steer 0.1 and torque 0.1. A target behind at (0,0,-10)
        // still gives torque 1, because of Abs.
        inputSteer = relativeVector.x / relativeVector.magnitude * 0.1f;
        inputTorque = Mathf.Abs(relativeVector.z / relativeVector.magnitude - Mathf.Abs(inputSteer));

        // Within 2 units the next waypoint becomes the target, and the index wraps to 0 after the
        // last one.
        if (relativeVector.magnitude < 2)
        {
            currentWaypoint++;
            if (currentWaypoint >= waypoints.Count)
            {
                currentWaypoint = 0;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
    }

    public Collider GetMyCollider()
    {
		return myCollider;
    }
}

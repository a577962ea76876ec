/*
 * Skip button for the opening animation: it hides itself once 6.01 seconds have elapsed, and on
 * click it jumps the clock there and sets the vehicle to closeDoor.
 */
using UnityEngine;

public class ButtonSkipAnim : MonoBehaviour {

	private Vehicle vehicle;

	// Use this for initialization
	void Start () {
		// Needs an object tagged VEHICLE that carries a Vehicle component when the scene starts.
		vehicle = GameObject.FindGameObjectWithTag("VEHICLE").GetComponent<Vehicle>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Singleton<GameManager>.Instance.GetElapsedTime() >= 6.01f)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	void OnClick()
	{
		// 6.01 matches the threshold in Update, which would also hide the button on the next
		// frame.
		Singleton<GameManager>.Instance.SetElapsedTime(6.01f);
		this.gameObject.SetActive(false);
		vehicle.animSate = AnimState.closeDoor;
		vehicle.Waypoint1.gameObject.SetActive(false);
		vehicle.Waypoint2.gameObject.SetActive(false);
	}
}

/*
 * A positive direction pages the camera forward; zero or a negative value pages it back.
 */
using UnityEngine;

public class ButtonScrollCamera : MonoBehaviour {

	public CustomDragCamera scrollingCamera;
	
	public int direction;
	
	void OnClick()
	{
		if(direction > 0)
		{
			scrollingCamera.NextPage();
		}
		else
		{
			scrollingCamera.PreviousPage();
		}
	}
}

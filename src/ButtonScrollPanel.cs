/*
 * A positive direction pages the panel forward; zero or a negative value pages it back.
 */
using UnityEngine;

public class ButtonScrollPanel : MonoBehaviour {

	public CustomDragPanel draggablePanel;
	
	public int direction;
	
	void OnClick()
	{
		if(direction > 0)
		{
			draggablePanel.NextPage();
		}
		else
		{
			draggablePanel.PreviousPage();
		}
	}
}

using UnityEngine;

/// <summary>
/// A camera that shows one page at a time, the pages lying side by side to its right.
/// </summary>
public class CustomDragCamera : MonoBehaviour {
	
	public float pageWidth = 10f;
	public int pageCount = 1;
	
	private int currentPage = 0;
	
	public void NextPage()
	{
		if(currentPage < pageCount - 1)
		{
			currentPage++;
			transform.position += Vector3.right * pageWidth;
		}
	}
	
	public void PreviousPage()
	{
		if(currentPage > 0)
		{
			currentPage--;
			transform.position -= Vector3.right * pageWidth;
		}
	}
}

using UnityEngine;

/// <summary>
/// A panel of pages side by side; the next page slides in from the right, so the panel moves left.
/// </summary>
public class CustomDragPanel : MonoBehaviour {
	
	public float pageWidth = 10f;
	public int pageCount = 1;
	
	private int currentPage = 0;
	
	public void NextPage()
	{
		if(currentPage < pageCount - 1)
		{
			currentPage++;
			transform.position -= Vector3.right * pageWidth;
		}
	}
	
	public void PreviousPage()
	{
		if(currentPage > 0)
		{
			currentPage--;
			transform.position += Vector3.right * pageWidth;
		}
	}
}

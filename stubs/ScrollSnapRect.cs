// Stand-in for ScrollSnapRect, a paging scroll view: one page for each child of its content,
// moved a page at a time.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
	public Transform content;
	public float pageWidth = 800f;
	int currentPage;

	public int getCurrentPage()
	{
		return currentPage;
	}

	public void NextScreen()
	{
		LerpToPage(currentPage + 1);
	}

	public void PreviousScreen()
	{
		LerpToPage(currentPage - 1);
	}

	/// <summary>Goes to page index, kept within the page count.</summary>
	public void LerpToPage(int index)
	{
		currentPage = index < 0 ? 0 : index >= content.childCount ? content.childCount - 1 : index;
		content.localPosition = new Vector3(-currentPage * pageWidth, 0, 0);
	}
}

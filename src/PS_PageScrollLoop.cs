/*
 * Holds the PS_LoopScrollItem pages and a wrapping CurrentPage. init must create the list before
 * addItem is called, and setStartPage lays items out so the chosen page sits at x 0. update and
 * movePage fan out to every item.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PS_PageScrollLoop : MonoBehaviour
{
	[SerializeField]
	Transform listParent;


	List<PS_LoopScrollItem> items;

	//CurrentPage
	public int CurrentPage { get; private set; }
	public int MaxPage => items.Count;

	public Transform Content => listParent;


	public void init()
	{
		items = new List<PS_LoopScrollItem>();
		CurrentPage = 0;
	}

    public void addItem(PS_LoopScrollItem item)
	{
		item.transform.SetParent(listParent, false);
		// Uses the count before Add, so the first item lands at 0 and the second at one Width.
		item.GetComponent<RectTransform>().localPosition = new Vector3(items.Count * item.Width, 0, 0);
		item.init(this, Content.GetComponent<RectTransform>());
		items.Add(item);
	}

	public void setStartPage(int page)
	{
		CurrentPage = page;

		for (int i = 0; i < items.Count; i++)
		{
			// Item i goes to (i - page) * Width, and re-running init resets its move target to
			// that spot.
			items[i].GetComponent<RectTransform>().localPosition = new Vector3((i - page) * items[i].Width, 0, 0);
			items[i].init(this, Content.GetComponent<RectTransform>());
		}
	}

	public void update()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].update();
		}
	}

	public void movePage(bool isLeft = false)
	{
		// 移動中の対象があれば実行しない
		if(items.Where(x => !x.CanMove).Count() != 0)
		{
			return;
		}


		// Example with 3 items: page 0 moving left goes to -1 and wraps to 2.
		CurrentPage += isLeft ? -1 : 1;
		if(CurrentPage < 0)
		{
			CurrentPage = items.Count - 1;
		}
		else if(CurrentPage > items.Count - 1)
		{
			CurrentPage = 0;
		}


		for (int i = 0; i < items.Count; i++)
		{
			items[i].move(isLeft);
		}
	}
}

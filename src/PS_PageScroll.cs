/*
 * Pages through the children of scrollTarget by sliding it scrollDistance at a time, linearly over
 * scrollTime seconds of level time. Only the current page and the page sliding in are active, and
 * update, which callers must invoke each frame, ends a slide and deactivates the neighbours.
 * Horizontal paging wraps between last and first by jumping the content just past the end before
 * sliding; vertical paging stops at either end. init must run before any scroll call, since it
 * sets MaxPage and the start position.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ページめくり
/// StartBookController参考に作成
/// </summary>
public class PS_PageScroll : MonoBehaviour
{


    [SerializeField]
    RectTransform scrollTarget = null;

    [SerializeField]
    float scrollDistance = 910.0f;

    [SerializeField]
    float scrollTime = 1.0f;

	[SerializeField]
	GameObject arrowR = null;
	[SerializeField]
	GameObject arrowL = null;

	/// <summary>
	/// Captured by init and restored by resetPos.
	/// </summary>
	Vector3 initPos;
    Vector3 scrollStart;  // scrollStart
    Vector3 scrollGoal;  // scrollGoal
    /// <summary>
    /// Time.timeSinceLevelLoad when the current slide began; update measures progress from it.
    /// </summary>
    float startTime;


    //CurrentPage
    public int CurrentPage { get; private set; }

    //スクロール中かどうか取得
    public bool IsScrolling { get; private set; }

    // 最大ページ数
    public int MaxPage { get; set; }

    public float ScrollDistance => scrollDistance;

    public Transform Content => scrollTarget;

    /// <summary>
    /// The arrow of an end is hidden there and the other one shown, also after wrapping. With one
    /// page, CurrentPage is both 0 and MaxPage, so only the left arrow is hidden.
    /// </summary>
    void _checkArrow()
	{
        if(arrowR == null || arrowL == null)
		{
            return;
        }

        if (CurrentPage == 0)
        {
            arrowL.SetActive(false);
            arrowR.SetActive(true);
        }
        else if(CurrentPage == MaxPage)
		{
            arrowR.SetActive(false);
            arrowL.SetActive(true);
        }
		else
		{
            arrowR.SetActive(true);
            arrowL.SetActive(true);
        }
    }

	public void init(int firstPage = 0)
	{
        initPos = scrollTarget.localPosition;
        CurrentPage = firstPage;
        // MaxPage is the last child index, not the page count: 3 children give MaxPage 2.
        MaxPage = scrollTarget.childCount - 1;

        // Page n sits at x = -scrollDistance/2 - n*scrollDistance, so 910 with firstPage 1 starts
        // the content at -1365. Its y and z are kept.
        scrollTarget.localPosition = new Vector3(-scrollDistance / 2, scrollTarget.localPosition.y, scrollTarget.localPosition.z);

        scrollTarget.localPosition -= new Vector3(scrollDistance * firstPage, 0, 0);

        // Every page is hidden and then only firstPage is shown, so firstPage must be a valid
        // child index or GetChild throws.
        foreach(Transform child in scrollTarget)
		{
            child.gameObject.SetActive(false);
        }
        scrollTarget.GetChild(CurrentPage).gameObject.SetActive(true);

        _checkArrow();
    }



    public void update()
    {


        if (!IsScrolling)
        {
            return;
        }

        float timeSinceStarted = Time.timeSinceLevelLoad - startTime;

        // The goal is set exactly at the end, so the last interpolated step leaves no offset.
        if (timeSinceStarted > scrollTime)
        {
            IsScrolling = false;
            scrollTarget.localPosition = scrollGoal;
            // The page it came from is the neighbour on either side (CurrentPage-1 after a right move,
            // CurrentPage+1 after a left one), both wrapping.
            int startPage = CurrentPage == 0 ? MaxPage : CurrentPage - 1;
            scrollTarget.GetChild(startPage).gameObject.SetActive(false);
            scrollTarget.GetChild(CurrentPage == MaxPage ? 0 : CurrentPage + 1).gameObject.SetActive(false);
            _checkArrow();
            return;
        }

        // t stays within 0..1 here, because elapsed time has not passed scrollTime.
        float t = timeSinceStarted / scrollTime;

        scrollTarget.localPosition = Vector3.Lerp(scrollStart, scrollGoal, t);

    }


    //右にスクロール
    public void scrollRightPage()
    {
        if (IsScrolling)
        {
            return;
        }

        // Wrapping from the last page places the content at +scrollDistance/2, one slot before
        // page 0. The normal one-step slide then ends at -scrollDistance/2, which is page 0's
        // position.
        if (CurrentPage == MaxPage)
        {
            CurrentPage = 0;

            IsScrolling = true;
            scrollTarget.localPosition = new Vector3(scrollDistance / 2, scrollTarget.localPosition.y, scrollTarget.localPosition.z);
            startTime = Time.timeSinceLevelLoad;
            scrollStart = scrollTarget.localPosition;
            scrollGoal = scrollTarget.localPosition - new Vector3(scrollDistance, 0, 0);
            // The incoming page is activated for the slide; update turns the outgoing one off when
            // the slide ends.
            scrollTarget.GetChild(CurrentPage).gameObject.SetActive(true);
            return;
        }

        CurrentPage += 1;

        IsScrolling = true;
        startTime = Time.timeSinceLevelLoad;
        scrollStart = scrollTarget.localPosition;
        scrollGoal = scrollTarget.localPosition - new Vector3(scrollDistance, 0, 0);
        scrollTarget.GetChild(CurrentPage).gameObject.SetActive(true);
    }

    //左にスクロール
    public void scrollLeftPage()
    {
        if (IsScrolling)
        {
            return;
        }
        if (CurrentPage == 0)
        {
            CurrentPage = MaxPage;

            IsScrolling = true;
            // Wrapping from page 0 jumps the content one slot past the last page and slides it
            // back. With 910 and MaxPage 2 it starts at -3185 and ends at -2275, page 2's place
            // per init.
            scrollTarget.localPosition = new Vector3(-(scrollDistance * (MaxPage + 1.5f)), scrollTarget.localPosition.y, scrollTarget.localPosition.z);
            startTime = Time.timeSinceLevelLoad;
            scrollStart = scrollTarget.localPosition;
            scrollGoal = scrollTarget.localPosition + new Vector3(scrollDistance, 0, 0);
            scrollTarget.GetChild(CurrentPage).gameObject.SetActive(true);
            return;
        }

        CurrentPage -= 1;

        IsScrolling = true;
        startTime = Time.timeSinceLevelLoad;
        scrollStart = scrollTarget.localPosition;
        scrollGoal = scrollTarget.localPosition + new Vector3(scrollDistance, 0, 0);
        scrollTarget.GetChild(CurrentPage).gameObject.SetActive(true);
    }


    // 上にスクロール
    public void scrollDownPage()
    {
        if (IsScrolling)
        {
            return;
        }

        // Vertical paging has no wrap, so at the last page the call does nothing.
        if (CurrentPage == MaxPage)
        {
            return;
        }

        CurrentPage += 1;

        IsScrolling = true;
        startTime = Time.timeSinceLevelLoad;
        scrollStart = scrollTarget.localPosition;
        scrollGoal = scrollTarget.localPosition - new Vector3(0, scrollDistance, 0);
        scrollTarget.GetChild(CurrentPage).gameObject.SetActive(true);
    }

    // 下にスクロール
    public void scrollUpPage()
    {
        if (IsScrolling)
        {
            return;
        }

        if (CurrentPage == 0)
        {
            return;
        }

        CurrentPage -= 1;

        IsScrolling = true;
        startTime = Time.timeSinceLevelLoad;
        scrollStart = scrollTarget.localPosition;
        scrollGoal = scrollTarget.localPosition + new Vector3(0, scrollDistance, 0);
        scrollTarget.GetChild(CurrentPage).gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the position is restored; CurrentPage and the active pages are left unchanged.
    /// </summary>
    public void resetPos()
	{
        scrollTarget.localPosition = initPos;
	}
}

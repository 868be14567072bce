/*
 * A ScrollRect that snaps its content to fixed-size pages and can drive a CP_PageNumber indicator.
 * Start derives the last page index per axis from content size and page size. drawPage jumps to a
 * page at once, while gotoPage sets a target that Update reaches by interpolating
 * normalizedPosition over fAnimTime. After a user drag, OnEndDrag picks the page to land on and
 * passes it to gotoPage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CP_ScrollRect_stick : ScrollRect
{
    [SerializeField]
    private float fPageSizeH;
    [SerializeField]
    private float fPageSizeV;

    [SerializeField]
    private float fAnimTime;

    [SerializeField]
    private int nViewListH = 1;
    [SerializeField]
    private int nViewListV = 1;

    /// <summary>
    /// The drag threshold in OnEndDrag is scaled by 1 minus this value, so higher values make page
    /// changes easier.
    /// </summary>
    [Range(0f, 0.99f)]
    public float sensitivity = 0.99f;

    [SerializeField]
    public CP_PageNumber number;

    bool bAnim;
    float fAnimStartTime;
    Vector2 vecPosStart;
    Vector2 vecPosEnd;
    Vector2 beginNormalizedPos;

    private int nPageH;
    private int nPageV;
    private int nPageMaxH;
    private int nPageMaxV;

    public int PAGE_H { get { return nPageH; } }
    public int PAGE_V { get { return nPageV; } }
    public int PAGE_MAX_H { get { return nPageMaxH; } }
    public int PAGE_MAX_V { get { return nPageMaxV; } }
    public bool IS_MOVE { get { return bAnim; } }

    protected override void Start()
    {
        nPageH = 0;
        nPageV = 0;
        beginNormalizedPos = Vector2.zero;
        vecPosStart = Vector2.zero;
        vecPosEnd = Vector2.zero;

        setup();
    }
    void Update()
    {
        if (bAnim)
        {
            float fRatio = (Time.time - fAnimStartTime) / fAnimTime;

            normalizedPosition = Vector2.Lerp(vecPosStart, vecPosEnd, fRatio);

            if (1f <= fRatio)
            {
                normalizedPosition = vecPosEnd;

                bAnim = false;
            }
        }
    }
    public void setup()
    {
        // Uses Unity's object truth test, so a missing content ends setup.
        if (false == content)
            return;

        if (content.transform.childCount == nPageMaxH + 1 ||
            content.transform.childCount == nPageMaxV + 1)
            return;

        // These are last page indices, not counts: content 1000 wide with pages of 200 and one
        // page visible gives 5 - 1 = 4, i.e. pages 0 to 4.
        nPageMaxH = (int)(content.sizeDelta.x / fPageSizeH) - nViewListH;
        nPageMaxV = (int)(content.sizeDelta.y / fPageSizeV) - nViewListV;

        Debug.Log("PageSize : " + nPageMaxH.ToString() + " : " + nPageMaxV.ToString());

        content.ForceUpdateRectTransforms();
    }
    public void drawPage(int nPageH, int nPageV)
    {
        vecPosStart = vecPosEnd = normalizedPosition;

        this.nPageH = nPageH;
        this.nPageV = nPageV;

        // Page divided by the last index gives the normalized offset, e.g. page 2 of last index 4
        // is 0.5. Vertical is inverted because normalized y 1 is the top.
        vecPosEnd.x = (1f / nPageMaxH) * this.nPageH;
        vecPosEnd.y = 1f - ((1f / nPageMaxV) * this.nPageV);

        normalizedPosition = vecPosEnd;

        if (!!number)
            number.setPage(this.nPageH);
    }
    public void gotoPage(int nPageH, int nPageV)
    {
        bAnim = true;

        fAnimStartTime = Time.time;

        vecPosStart = vecPosEnd = normalizedPosition;

        this.nPageH = nPageH;
        this.nPageV = nPageV;

        vecPosEnd.x = (1f / nPageMaxH) * this.nPageH;
        vecPosEnd.y = 1f - ((1f / nPageMaxV) * this.nPageV);

        if (!!number)
            number.setPage(this.nPageH);
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        base.OnInitializePotentialDrag(eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        // Stops a running snap so it doesn't overwrite the user's drag.
        bAnim = false;

        beginNormalizedPos = normalizedPosition;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        // With both page sizes zero, the view scrolls freely without snapping.
        if (0.0f == fPageSizeH && 0.0f == fPageSizeV)
            return;

        int nTempH = 0;
        int nTempV = 0;

        if (0.0f < fPageSizeH && 0 < nPageMaxH)
        {
            // Smallest normalized move that counts as a page change. For example, last index 4 and
            // sensitivity 0.99 give 1/3 × 0.01 ≈ 0.0033.
            float fDiff = (1f / Mathf.Max(1, nPageMaxH - 1)) * (1f - sensitivity);
            float fMove = normalizedPosition.x - beginNormalizedPos.x;

            // Whole pages the content has been dragged left, truncated: x -250 with pages of 200
            // gives 1. If that still equals nPageH, the drag steps one page (1 becomes 2). If it
            // already crossed pages, the view lands where the content stopped, e.g. x -650 gives
            // 3.
            nTempH = (int)(-content.GetComponent<RectTransform>().localPosition.x / fPageSizeH);

            if (fMove > fDiff)
            {
                if (nPageH == nTempH)
                    nPageH++;
                else
                    nPageH = nTempH;

                // Clamped to the same range that drawPage accepts.
                nPageH = Mathf.Clamp(nPageH, 0, nPageMaxH);
            }
            else if (fMove < -fDiff)
            {
                if (nPageH == nTempH)
                    nPageH--;
                else
                    nPageH = nTempH;

                nPageH = Mathf.Clamp(nPageH, 0, nPageMaxH);
            }
            else
                nPageH = Mathf.Clamp(nPageH, 0, nPageMaxH);
        }
        if (0.0f < fPageSizeV && 0 < nPageMaxV)
        {
            float fDiff = (1f / Mathf.Max(1, nPageMaxV - 1)) * (1f - sensitivity);
            // Reversed because normalized y falls as the content moves toward later pages, whose
            // positive y offset gives the current page below.
            float fMove = beginNormalizedPos.y - normalizedPosition.y;

            nTempV = (int)(content.GetComponent<RectTransform>().localPosition.y / fPageSizeV);

            if (fMove > fDiff)
            {
                if (nPageV == nTempV)
                    nPageV++;
                else
                    nPageV = nTempV;

                nPageV = Mathf.Clamp(nPageV, 0, nPageMaxV);
            }
            else if (fMove < -fDiff)
            {
                if (nPageV == nTempV)
                    nPageV--;
                else
                    nPageV = nTempV;

                nPageV = Mathf.Clamp(nPageV, 0, nPageMaxV);
            }
            else
                nPageV = Mathf.Clamp(nPageV, 0, nPageMaxV);
        }

        gotoPage(nPageH, nPageV);
    }
}

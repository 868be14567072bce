/*
 * One page of an endless horizontal strip. move sets a target one contentWidth away and update
 * slides toward it. Once at rest, an item lying more than half the strip from the content centre
 * is shifted a full strip width to the other side.
 */
using UnityEngine;

public class PS_LoopScrollItem : MonoBehaviour
{
    [SerializeField]
    float contentWidth;


    PS_PageScrollLoop scroll;
    RectTransform parent;
    RectTransform rect;

    Vector3 moveTarget;

    public float Width => contentWidth;
    public bool CanMove => moveTarget == rect.localPosition;



    public void init(PS_PageScrollLoop scroll, RectTransform parent)
	{
        this.scroll = scroll;
        this.parent = parent;

        rect = GetComponent<RectTransform>();
        moveTarget = rect.localPosition;
    }

    public void update()
	{
        // Steps at most 150 units per call, with no time scaling.
        rect.localPosition = Vector3.MoveTowards(rect.localPosition, moveTarget, 150.0f);

        // 移動中だったら移動処理はしない
        if (!CanMove)
		{
            return;
        }

        Vector3 distance = rect.parent.InverseTransformPoint(parent.position) - rect.localPosition;

        float allWidth = contentWidth * scroll.MaxPage;
        // Example: contentWidth 100 with 5 pages gives a 500-wide strip. An item 300 right of
        // centre has distance.x -300, which is beyond 250, so it jumps 500 left to -200.
        if (Mathf.Abs(distance.x) > (allWidth / 2.0f))
        {
            var flag = distance.x < 0 ? -1 : 1;
            float length = contentWidth * scroll.MaxPage * flag;

            // 再配置
            Vector3 pos = rect.localPosition;
            pos.x += length;
            rect.localPosition = pos;
            moveTarget = pos;
        }
    }

    public void move(bool isLeft)
	{
        // 移動中だったら移動処理はしない
        if (!CanMove)
        {
            return;
        }
        // Paging left shifts the items to the right.
        Vector3 plus = isLeft ? Vector3.right : Vector3.left;
        // 移動
        moveTarget = rect.localPosition + plus * contentWidth;
    }
}

/*
 * Every frame, makes the ContentSizeFitter here resize at once and then forces an immediate
 * rebuild of the layout under its RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

// レイアウトを再構築するスクリプト
// テキストの大きさによって画像がサイズが違っていると再構築されない問題用
[RequireComponent(typeof(ContentSizeFitter))]
public class PS_RebuildLayout : MonoBehaviour
{

    ContentSizeFitter contentSizeFitter;


	private void Awake()
	{
        contentSizeFitter = GetComponent<ContentSizeFitter>();
	}

	void Update()
    {
        rebuildLayout();
    }

    private void rebuildLayout()
    {
        contentSizeFitter.SetLayoutHorizontal();
        contentSizeFitter.SetLayoutVertical();
        // Rebuilding immediately avoids waiting for Unity's deferred layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.GetComponent<RectTransform>());
    }
}

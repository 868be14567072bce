/*
 * Makes a layout group settle its sizes after start-up. A frame after Start it is disabled, a
 * frame later it is re-enabled, and then horizontal and vertical layout are applied by hand for
 * LOOP_COUNT more frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class CP_LayoutGroup : MonoBehaviour
{
	HorizontalOrVerticalLayoutGroup layout = null;

	const int LOOP_COUNT = 2;




	void Awake()
	{
		layout = GetComponent<HorizontalOrVerticalLayoutGroup>();
		if (!layout || !layout.enabled)
		{
			// Turning off here also stops Start from running, so the coroutine only starts when an
			// enabled layout group exists.
			enabled = false;
		}
	}

	// Start is called before the first frame update
	void Start()
	{
		if(layout)
		{
			StartCoroutine(_updateFooter(LOOP_COUNT));
		}
	}


	IEnumerator _updateFooter(int nLoop)
	{
		// 1f後に状態を変えないと戻ってしまうのでyieldを挟む
		yield return null;

		layout.enabled = false;

		// 再適用
		yield return null;

		layout.enabled = true;

		// 適用 Nフレ
		for (int i = 0; i < nLoop; i++)
		{
			layout.SetLayoutHorizontal();
			layout.SetLayoutVertical();

			//1F待つ
			yield return null;
		}
	}
}

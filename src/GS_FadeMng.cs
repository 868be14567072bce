/*
 * Shows and hides a screen-covering transition and a loading progress bar. An integer mode chooses
 * the effect: 0 uses the background with drawStyle, 1 uses the CP_DrawStyle on listFade[0], and
 * higher values fire "Close" or "Open" on the Animator of listFade[mode-1]. The mode stored by
 * drawFade, hideFade or startFadeOut is the one that startFadeIn and isFade act on later, so those
 * calls pair up. Update moves the displayed progress count toward the target given to setBarCount
 * over several frames. setTransitionTex loads a texture keyed by a character index and releases
 * the one loaded before it.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// フェードイン、フェードアウトの管理
/// </summary>
public class GS_FadeMng : SingletonMono<GS_FadeMng>
{
	/// <summary>
	/// フェードの処理フェイズ
	/// </summary>
	private enum E_PHASE
	{
		WAIT = 0,		// 待機
		FADE_IN,		// フェードイン処理中
		FADE_OUT,		// フェードアウト処理中

		MAX
	}

	/// <summary>
	/// フェードの種類
	/// </summary>
	public enum E_TYPE
	{
		IN = 0,			// フェードイン
		OUT,			// フェードアウト

		MAX,
	}

	[SerializeField]
	private CP_DrawStyle drawStyle;
	public GameObject goBG;
	public GameObject goProgressBar;
	public GameObject goProgressGauge;
	public GameObject goProgressText;

	/// <summary>
	/// Alternative transitions, selected by mode minus one.
	/// </summary>
	public List<GameObject> listFade;

	private E_TYPE eFadeType;
	private float fFadeAlpha;
	/// <summary>
	/// 0 selects the default transition and n ≥ 1 selects listFade[n-1].
	/// </summary>
	private int nFadeMode;

	/// <summary>
	/// Displayed progress from 0 to 100; it is a float so that it can advance in fractional steps.
	/// </summary>
	float fBarCount;

	int nBarCountNext;
	/// <summary>
	/// setBarCount spreads each change of target over this many Update calls.
	/// </summary>
	const int BAR_MOVE_FRAME = 5;
	const float BAR_WIDTH = 470;
	const float BAR_HEIGHT = 24;
	const int BAR_COUNT_MAX = 100;

	float fAddValue;

	/// <summary>
	/// Holds the addressable key of the currently loaded transition texture; an empty builder means
	/// none is loaded.
	/// </summary>
	StringBuilder sbLoadingTex;


	private void Start()
	{
		sbLoadingTex = new StringBuilder();

		eFadeType = E_TYPE.OUT;

		// The cover is shown at once on start, matching eFadeType OUT.
		drawStyle.draw();
	}

	private void Update()
	{
		_updateLoading();
	}

	private void _updateLoading()
	{
		// The count advances only while the bar is active, so a hidden bar keeps isLoadingMove
		// true.
		if( !goProgressBar || !goProgressBar.activeInHierarchy )
		{
			return;
		}
		// ロード中
		if( fBarCount < nBarCountNext )
		{
			// The step is clamped to the target and to 100. Example: from 0, setBarCount(50) gives
			// a step of 10, so the bar reads 10, 20, … 50 over five updates.
			float fTemp = fBarCount;

			fTemp += fAddValue;
			if (nBarCountNext <= fTemp)
			{
				fTemp = nBarCountNext;
			}
			if( BAR_COUNT_MAX <= fTemp )
			{
				fTemp = BAR_COUNT_MAX;
			}
			// The fill is drawn by scaling the gauge on x, with 1 meaning 100%.
			goProgressGauge.transform.localScale = new Vector3(fTemp/BAR_COUNT_MAX, 1.0f, 1.0f);
			fBarCount = fTemp;

			goProgressText.GetComponent<Text>().text = string.Format("{0}%", (int)fBarCount);
		}
	}

	/// <summary>
	/// プログレスバーを初期化する
	/// </summary>
	public void reset()
	{
		// Zeroing both values makes isLoadingMove false until the next setBarCount call;
		// startFadeOut calls this.
		fBarCount = nBarCountNext = 0;
		if( goProgressBar )
		{
			// The gauge is set to full width and then scaled to zero width, because _updateLoading
			// draws the fill through scale.
			goProgressGauge.GetComponent<RectTransform>().sizeDelta = new Vector2(BAR_WIDTH, BAR_HEIGHT);
			goProgressGauge.transform.localScale = new Vector3(0, 1, 1);
			goProgressBar.SetActive(false);
			goProgressText.GetComponent<Text>().text = "0%";
		}
	}

	/// <summary>
	/// フェードカラーを設定する
	/// </summary>
	/// <param name="color">Color.</param>
	public void setFadeColor(Color color)
	{
		goBG.GetComponent<Image>().color = color;
	}

	/// <summary>
	/// フェードのアルファを設定する
	/// </summary>
	/// <param name="fAlpha">Alpha.</param>
	public void setAlpha(float fAlpha)
	{
		GetComponent<CanvasGroup>().alpha = fAlpha;
	}

	/// <summary>
	/// フェードを描画する
	/// </summary>
	public void drawFade(int eMode = 0 )
	{
		// Shows the cover in its finished state with no animation; for modes of 1 or more only
		// listFade[mode-1] is shown, and a mode beyond the list shows nothing but still calls
		// drawStyle.draw.
		nFadeMode = eMode;
		eFadeType = E_TYPE.OUT;
		drawStyle.draw();
		switch(eMode)
		{
		case 0:
			goBG.SetActive(true);
			for (int i = 0; i < listFade.Count; ++i)
			{
				listFade[i].SetActive(false);
			}
			break;

		default:
			{
				int type = eMode - 1;
				goBG.SetActive(false);
				for (int i = 0; i < listFade.Count; ++i)
				{
					listFade[i].SetActive(false);
				}
				if( type < listFade.Count)
				{
					listFade[type].SetActive(true);
				}
				break;
			}
		}
	}

	/// <summary>
	/// フェードを非表示にする
	/// </summary>
	public void hideFade(int eMode = 0 )
	{
		nFadeMode = eMode;
		eFadeType = E_TYPE.IN;
		// For modes of 1 or more, this activates every listFade entry except the selected one.
		drawStyle.hide();
		switch(eMode)
		{
		case 0:
			goBG.SetActive(true);
			for (int i = 0; i < listFade.Count; ++i)
			{
				listFade[i].SetActive(false);
			}
			break;

		default:
			{
				int type = eMode - 1;
				goBG.SetActive(false);
				for (int i = 0; i < listFade.Count; ++i)
				{
					listFade[i].SetActive(true);
				}
				if( type < listFade.Count)
				{
					listFade[type].SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// フェードイン開始
	/// </summary>
	public void startFadeIn()
	{
		// Uses the mode stored by the last startFadeOut, drawFade or hideFade call, so the same
		// effect opens that closed.
		eFadeType = E_TYPE.IN;

		// 通常
		if (0 == nFadeMode)
		{
			goBG.SetActive(true);
			for (int i = 0; i < listFade.Count; ++i)
			{
				listFade[i].SetActive(false);
			}
			drawStyle.startActOut();
		}
		else if(1 == nFadeMode)
		{
			int type = nFadeMode - 1;
			goBG.SetActive(false);
			for (int i = 0; i < listFade.Count; ++i)
			{
				if (i != type)
				{
					listFade[i].SetActive(false);
				}
			}
			if( type < listFade.Count)
			{
				listFade[type].SetActive(true);
				// The object and its CanvasGroup are made visible before the effect starts, so the
				// effect is not hidden by an earlier setAlpha or deactivation.
				gameObject.SetActive(true);
				GetComponent<CanvasGroup>().alpha = 1.0f;
				listFade[type].GetComponent<CP_DrawStyle>().startActOut( );
			}
		}
		else
		{
			int type = nFadeMode - 1;
			goBG.SetActive(false);
			for (int i = 0; i < listFade.Count; ++i)
			{
				if (i != type)
				{
					listFade[i].SetActive(false);
				}
			}
			if( type < listFade.Count)
			{
				listFade[type].SetActive(true);
				gameObject.SetActive( true);
				GetComponent<CanvasGroup>().alpha = 1.0f;
				listFade[type].GetComponent<Animator>().SetTrigger("Open" );
			}
		}
	}

	/// <summary>
	/// フェードアウト開始
	/// </summary>
	public void startFadeOut( int eMode = 0 )
	{
		nFadeMode = eMode;
		eFadeType = E_TYPE.OUT;
		// Clears the progress bar so that a new load starts from 0%.
		reset();

		if (0 == eMode)
		{
			goBG.SetActive(true);
			for (int i = 0; i < listFade.Count; ++i)
			{
				listFade[i].SetActive(false);
			}
			drawStyle.startActIn();
		}
		else if(1 == eMode)
		{
			int type = eMode - 1;
			goBG.SetActive(false);
			for (int i = 0; i < listFade.Count; ++i)
			{
				if (i != type)
				{
					listFade[i].SetActive(false);
				}
			}
			if( type < listFade.Count)
			{
				listFade[type].SetActive(true);
				gameObject.SetActive(true);
				GetComponent<CanvasGroup>().alpha = 1.0f;
				listFade[type].GetComponent<CP_DrawStyle>().startActIn( );
			}
		}
		else
		{
			int type = eMode - 1;
			goBG.SetActive(false);
			for (int i = 0; i < listFade.Count; ++i)
			{
				if (i != type)
				{
					listFade[i].SetActive(false);
				}
			}
			if( type < listFade.Count)
			{
				listFade[type].SetActive(true);
				gameObject.SetActive( true);
				GetComponent<CanvasGroup>().alpha = 1.0f;
				listFade[type].GetComponent<Animator>().SetTrigger("Close" );
			}
		}
	}



	/// <summary>
	/// フェード処理中
	/// </summary>
	public bool isFade()
	{
		// Mode 0 asks drawStyle, and mode 1 asks the CP_DrawStyle of listFade[0].
		if (0 == nFadeMode)
		{
			return drawStyle.isDrawAnim();
		}
		else if (listFade.Count < nFadeMode)
		{
			// Modes beyond the list report no fade, which also keeps the index below in range.
			return false;
		}
		else if(1 == nFadeMode)
		{
			return listFade[nFadeMode-1].GetComponent<CP_DrawStyle>().isDrawAnim();
		}
		// Animator-based modes count as fading until layer 0's current state reaches a normalized
		// time of 1.
		return listFade[nFadeMode-1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f;
	}

	/// <summary>
	/// フェードの種類を返す
	/// </summary>
	public E_TYPE getFadeType()
	{
		return eFadeType;
	}

	public void setFadeAnimTime(float fAnimTime)
	{
		drawStyle.setAnimTime(fAnimTime);
	}

	/// <summary>
	/// プログレスバーの描画
	/// </summary>
	public void drawProgressBar()
	{
		if (null == goProgressBar)
		{
			return;
		}

		goProgressBar.SetActive(true);
	}

	/// <summary>
	/// プログレスバーの非表示
	/// </summary>
	public void hideProgressBar()
	{
		if (null == goProgressBar)
		{
			return;
		}

		goProgressBar.SetActive(false);
	}

	/// <summary>
	/// プログレスバーの値の設定
	/// </summary>
	public void setBarCount(int nCount)
	{
		if (null == goProgressBar)
		{
			return;
		}
		nBarCountNext = nCount;
		// Example: with a count of 30, setBarCount(80) gives a step of 10, so the target is
		// reached in five updates. A call made while the bar is missing leaves the target
		// unchanged.
		fAddValue = (nBarCountNext - fBarCount) / BAR_MOVE_FRAME;
	}

	/// <summary>
	/// プログレスバーの値を返す
	/// </summary>
	public float getBarCount()
	{
		return fBarCount;
	}

	/// <summary>
	/// プログレスバーが動いているか
	/// </summary>
	/// <returns></returns>
	public bool isLoadingMove()
	{
		// The clamp in _updateLoading sets the count exactly to the target, so the two become
		// equal; a target above 100 is capped and never reached, so this stays true.
		return nBarCountNext != fBarCount;
	}

	public bool isLoadComplete()
	{
		// True only once the displayed count has reached exactly 100.
		return BAR_COUNT_MAX == fBarCount;
	}

	public void setTransitionTex(GameDef.E_CHARA chara)
	{
		// 破棄
		if( 0 != sbLoadingTex.Length )
		{
            SingletonMono<GS_AddressablesMng>.Instance.release(sbLoadingTex.ToString( ));
			// AppendFormat appends, so the builder must be empty before the new key is built.
			sbLoadingTex.Clear();
		}
		//=============

		sbLoadingTex.AppendFormat("Loading_Pattern_{0}", (int)chara);
		// Loaded synchronously, so getData returns the texture at once.
		SingletonMono<GS_AddressablesMng>.Instance.load<Texture>(sbLoadingTex.ToString());
		Texture tex = SingletonMono<GS_AddressablesMng>.Instance.getData(sbLoadingTex.ToString()) as Texture;
		drawStyle.setTransitionTex(tex);
	}
}

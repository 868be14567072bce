/*
 * Builds and drives the gallery's illustration page. init creates one PS_BtnIllust per
 * illustration, moves obtained ones ahead of the rest, splits them into pages of twelve padded
 * with empty buttons, and wires explicit pad navigation. update then sends input either to the
 * grid (moving the cursor, flipping pages, opening an illustration) or to the open detail view
 * (closing, toggling the dot view, stepping through illustrations), based on
 * PS_GalleryMng.IsDisplayDetail, which onIllustBtnEvent sets. btnSelect is the shared cursor that
 * menu input, detail stepping, pointer callbacks and coDelaySetup all read and replace. init must
 * run before show, update or onClick, because they use the list it fills.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

///------------------------------------------------------------------------------------------------
/// <summary>   イラストページ. </summary>
///------------------------------------------------------------------------------------------------
public class PS_GalleryIllustPage : MonoBehaviour
{
	[SerializeField]
	PS_DetailIllust detail;
	[SerializeField]
	PS_PageScrollLoop scroll;
	[SerializeField]
	TextMeshProUGUI txtAcquisitionRate;
	[SerializeField]
	CP_DrawStyle drawStyle;

	/// <summary>
	/// All illustration buttons in display order, padded with empty buttons up to a whole number of
	/// pages; a button's list index divided by maxPageIllust gives its page.
	/// </summary>
	List<PS_BtnIllust> buttons;

	/// <summary>
	/// Current cursor; replaced by pad navigation, page flips, pointer hover and detail stepping,
	/// and used to find the current list index.
	/// </summary>
	Button btnSelect;

	/// <summary>
	/// Shared by _generateSpIllustBtn, which clears it after each key, so it must be created before
	/// _setupBtnSpIllust runs.
	/// </summary>
	StringBuilder sbKey;

	/// <summary>
	/// Button the pointer is currently over; set by onEnter, cleared by onExit, read by
	/// onPointerUp.
	/// </summary>
	private Button pointerEnter;
	/// <summary>
	/// Buttons per page, set to 12 in init; must equal the 6 x 2 grid that _setBtnNav assumes.
	/// </summary>
	int maxPageIllust;
	int maxPage;
	/// <summary>
	/// Makes show start the sprite-loading coroutine only once.
	/// </summary>
	bool isFirstOpen;
	int hasIllustCount;
	int maxIllustCount;

    /// <summary>
    /// 得ていないイラストは後に
    /// 得ていないなら得ていないなりの順番
    /// </summary>
	void _generatePage()
	{
		// Created first because _setupBtnSpIllust builds its keys in this builder.
		sbKey = new StringBuilder();

		// Creation order is title, character, special, then all-clear. When the set is not
		// complete, this order is kept for the unobtained group.
		_setupBtnTitleIllust();
		_setupBtnPageIllust();
		_setupBtnSpIllust();
		_setupBtnAllClearIllust();


		// Initialised before any page is added through addItem below.
		scroll.init();

		// すべてコンプしていなかったら、取ってないイラストボタンを後ろにする
		if (hasIllustCount != maxIllustCount)
		{
			// 取っているイラスト
			var hasIllusts = buttons.Where(x => x.IsGet).OrderBy(x => x.Priority).ToList();
			// 取っていないイラスト
			var unhasIllusts = buttons.Where(x => !x.IsGet).ToList();


			buttons.Clear();
			buttons.AddRange(hasIllusts);
			buttons.AddRange(unhasIllusts);
		}



		var go = SingletonMono<GS_AddressablesMng>.Instance.getData("Illust_ListPage") as GameObject;
		Transform pageTra = null;
		// ページ<= イラスト
		maxPage = (int)Mathf.Ceil((float)buttons.Count / (float)maxPageIllust);

		int index = 0;
		for (; index < buttons.Count; ++index)
		{
			// A new page object is created at every twelfth button, and the following buttons are
			// parented to it until the next one.
			if (index % maxPageIllust == 0)
			{
				var page = GameObject.Instantiate(go);
				pageTra = page.transform;
				scroll.addItem(pageTra.GetComponent<PS_LoopScrollItem>());
			}
			buttons[index].transform.SetParent(pageTra.transform, false);
		}

		// 空のデータを生成
		var prefBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Illust") as GameObject;
		// Fills the last page so every page holds exactly maxPageIllust buttons; with 43 buttons
		// this adds 5 empty ones to reach 48. _setBtnNav indexes up to i + 6 on the top row and
		// relies on this padding to stay in range.
		if (index != maxPage * maxPageIllust)
		{
			for (; index < maxPage * maxPageIllust; ++index)
			{
                var ps_btnIllust = GameObject.Instantiate(prefBtn).GetComponent<PS_BtnIllust>();
				ps_btnIllust.transform.SetParent(pageTra, false);
				ps_btnIllust.initEmpty();
				// Disabling CP_ButtonEx stops the empty slots from reacting to pointer input.
				ps_btnIllust.GetComponent<CP_ButtonEx>().enabled = false;
				buttons.Add(ps_btnIllust);
			}
		}

		SingletonMono<PS_GalleryMng>.Instance.initPageNum(1, maxPage);
		// Twelve buttons per page in 6 columns and 2 rows.
		_setBtnNav(buttons, maxPageIllust, 6, 2);

		for (int i = 0; i < buttons.Count; i++)
		{
			buttons[i].navigationOptimization();
		}

		// Starts the cursor on the first button, which is an obtained one whenever any are
		// obtained and the set is incomplete.
		btnSelect = buttons[0].Btn;
		btnSelect.Select();
	}

	void _setupBtnPageIllust()
	{
		// アイコン
		var assetKey = "CharaIllustIcon";
		// Loads the character icon set here, before the buttons that use it are initialised.
		SingletonMono<GS_AddressablesMng>.Instance.load(assetKey);
		var prefBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Illust") as GameObject;

		var strIllustKey = new StringBuilder();

		// Creates one button per character value from MIKU up to, but not including, 7, keyed
		// "CharaIllust_" plus the numeric value.
		for (GameDef.E_CHARA ch = GameDef.E_CHARA.MIKU; (int)ch < 7; ++ch)
		{
			strIllustKey.AppendFormat("CharaIllust_{0}", (int)ch);


			var _btnIllust = GameObject.Instantiate(prefBtn).GetComponent<PS_BtnIllust>();
			_btnIllust.init(assetKey, onIllustBtnEvent, strIllustKey.ToString());

            // Pointer listeners pass the button's own GameObject, so hover and release logic can
            // resolve which illustration is meant.
            if (_btnIllust.GetComponent<CP_ButtonEx>())
            {
				// ボタン登録
				_btnIllust.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p) => { onEnter(_btnIllust.gameObject, p); });
				_btnIllust.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p) => { onExit(_btnIllust.gameObject, p); });
				_btnIllust.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p) => { onPointerUp(_btnIllust.gameObject, p); });
			}

			buttons.Add(_btnIllust);
			// Cleared each pass so the next key is not appended to the previous one.
			strIllustKey.Clear();
		}
	}


	void _setupBtnSpIllust()
	{
		var prefBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Illust") as GameObject;

		// スペシャルイラストのアイコンをすべてロードする
		SingletonMono<GS_AddressablesMng>.Instance.load("SpIllustIcon");

		var strStageId = new StringBuilder();
		// Creates the special illustrations SP1 through SP33, 33 buttons in all.
		for (int stageId = 1; (int)stageId <= 33; ++stageId)
		{
            _generateSpIllustBtn("SP" + stageId.ToString(), prefBtn);
        }
	}

    void _generateSpIllustBtn(string stageId, GameObject prefBtn)
    {
        // Example: stageId "SP12" yields the key "Illust_SP12". The builder is cleared at the end
        // so the next call starts empty.
        sbKey.Append("Illust_" + stageId);

        var _btnIllust = GameObject.Instantiate(prefBtn).GetComponent<PS_BtnIllust>();
        _btnIllust.initSp("SpIllustIcon", onIllustBtnEvent, sbKey.ToString());
        _btnIllust.name = _btnIllust.name;

        if (_btnIllust.GetComponent<CP_ButtonEx>())
        {
            // ボタン登録
            _btnIllust.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p) => { onEnter(_btnIllust.gameObject, p); });
            _btnIllust.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p) => { onExit(_btnIllust.gameObject, p); });
            _btnIllust.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p) => { onPointerUp(_btnIllust.gameObject, p); });
        }

        buttons.Add(_btnIllust);

        sbKey.Clear();
    }

	/// <summary>
	/// Adds the two title illustrations, keyed "Illust_Title_1" and "Illust_Title_2", both using
	/// the OtherIllustIcon set.
	/// </summary>
	void _setupBtnTitleIllust()
	{
		var prefBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Illust") as GameObject;
        string strKey = "Illust_Title_1";

        var _btnIllust = GameObject.Instantiate(prefBtn).GetComponent<PS_BtnIllust>();
        _btnIllust.init("OtherIllustIcon", onIllustBtnEvent, strKey);
        _btnIllust.name = _btnIllust.name;

        if (_btnIllust.GetComponent<CP_ButtonEx>())
        {
            // ボタン登録
            _btnIllust.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p) => { onEnter(_btnIllust.gameObject, p); });
            _btnIllust.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p) => { onExit(_btnIllust.gameObject, p); });
            _btnIllust.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p) => { onPointerUp(_btnIllust.gameObject, p); });
        }

        buttons.Add(_btnIllust);



        strKey = "Illust_Title_2";

        var _btnIllust2 = GameObject.Instantiate(prefBtn).GetComponent<PS_BtnIllust>();
        _btnIllust2.init("OtherIllustIcon", onIllustBtnEvent, strKey);
        _btnIllust2.name = _btnIllust2.name;

        if (_btnIllust2.GetComponent<CP_ButtonEx>())
        {
            // ボタン登録
            _btnIllust2.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p) => { onEnter(_btnIllust2.gameObject, p); });
            _btnIllust2.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p) => { onExit(_btnIllust2.gameObject, p); });
            _btnIllust2.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p) => { onPointerUp(_btnIllust2.gameObject, p); });
        }

        buttons.Add(_btnIllust2);

    }



    /// <summary>
    /// Adds the single all-clear illustration button, also using the OtherIllustIcon set.
    /// </summary>
    void _setupBtnAllClearIllust()
	{
		var prefBtn = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Illust") as GameObject;

        string strKey = "Illust_AllClear";

        var _btnIllust = GameObject.Instantiate(prefBtn).GetComponent<PS_BtnIllust>();
        _btnIllust.init("OtherIllustIcon", onIllustBtnEvent, strKey);
        _btnIllust.name = _btnIllust.name;

        if (_btnIllust.GetComponent<CP_ButtonEx>())
        {
            // ボタン登録
            _btnIllust.GetComponent<CP_ButtonEx>().onEnter.AddListener((GameObject go, PointerEventData p) => { onEnter(_btnIllust.gameObject, p); });
            _btnIllust.GetComponent<CP_ButtonEx>().onExit.AddListener((GameObject go, PointerEventData p) => { onExit(_btnIllust.gameObject, p); });
            _btnIllust.GetComponent<CP_ButtonEx>().onUp.AddListener((GameObject go, PointerEventData p) => { onPointerUp(_btnIllust.gameObject, p); });
        }

        buttons.Add(_btnIllust);
	}

	/// <summary>
	/// ページ内でのボタン配置基準でナビゲーションを設定する
	/// </summary>
	/// <param name="inPageBtnCount">ページ内ボタン個数</param>
	/// <param name="inPageColCount">列数</param>
	/// <param name="inPageRowCount">行数</param>
	void _setBtnNav(List<PS_BtnIllust> btns, int inPageBtnCount, int inPageColCount, int inPageRowCount)
	{
		int currentPageNum = 0;
		// Distance from a top-row slot to the slot below it; with 6 columns and 2 rows it is 6, so
		// both up and down lead to the other row.
		int movePageNum = inPageColCount * (inPageRowCount - 1);

		for (int i = 0; i < btns.Count; i++)
		{
			Navigation nav = new Navigation();
			nav.mode = Navigation.Mode.Explicit;

			// Slot within the page: 0-5 is the top row, 6-11 the bottom. Horizontal moves wrap
			// inside the row (left of slot 0 goes to slot 5, right of slot 11 goes to slot 6), and
			// vertical moves never leave the page.
			switch (i % inPageBtnCount)
			{
				case 0: // 左上
					nav.selectOnRight = btns[i + 1].Btn;
					nav.selectOnDown = btns[i + inPageColCount].Btn;
					nav.selectOnUp = btns[i + movePageNum].Btn;
					nav.selectOnLeft = btns[i + inPageColCount - 1].Btn;
					break;
				case 1:
				case 2:
				case 3:
				case 4:
					nav.selectOnLeft = btns[i - 1].Btn;
					nav.selectOnRight = btns[i + 1].Btn;
					nav.selectOnDown = btns[i + inPageColCount].Btn;
					nav.selectOnUp = btns[i + movePageNum].Btn;
					break;
				case 5: // 右上
					nav.selectOnLeft = btns[i - 1].Btn;
					nav.selectOnDown = btns[i + inPageColCount].Btn;
					nav.selectOnUp = btns[i + movePageNum].Btn;
					nav.selectOnRight = btns[i - (inPageColCount -1)].Btn;
					break;
				case 6: // 左下
					nav.selectOnRight = btns[i + 1].Btn;
					nav.selectOnUp = btns[i - inPageColCount].Btn;
					nav.selectOnDown = btns[i - movePageNum].Btn;
					nav.selectOnLeft = btns[i + inPageColCount - 1].Btn;
					break;
				case 7:
				case 8:
				case 9:
				case 10:
					nav.selectOnRight = btns[i + 1].Btn;
					nav.selectOnLeft = btns[i - 1].Btn;
					nav.selectOnUp = btns[i - inPageColCount].Btn;
					nav.selectOnDown = btns[i - movePageNum].Btn;
					break;
				case 11: // 右下
					nav.selectOnLeft = btns[i - 1].Btn;
					nav.selectOnUp = btns[i - inPageColCount].Btn;
					nav.selectOnDown = btns[i - movePageNum].Btn;
					nav.selectOnRight = btns[i - (inPageColCount - 1)].Btn;
					break;
			}
			// Each button applies its own navigation; navigationOptimization runs on all buttons
			// only after every one is set.
			btns[i].setNavigation(nav);
			if ((i + 1) % inPageBtnCount == 0)
			{
				currentPageNum++;
			}
		}
	}

	IEnumerator coDelaySetup()
	{
		// Waits until the end of the frame before moving the scroll, so the closed detail view
		// does not act on the same frame's input.
		yield return new WaitForEndOfFrame();
		// Example: cursor at list index 26 with 12 per page gives page 2, shown to the player as
		// page 3.
		int nPage = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>()) / maxPageIllust;
		scroll.setStartPage(nPage);
		SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
		btnSelect.Select();
		yield return new WaitForEndOfFrame();
	}
	/// <summary>
	/// スプライトをセットアップする
	/// </summary>
	IEnumerator setSprite()
	{
		// All three icon sets finish loading before any button builds its sprite, and buttons then
		// load one after another.
		yield return SingletonMono<GS_AddressablesMng>.Instance.loadCoroutine("OtherIllustIcon");
		yield return SingletonMono<GS_AddressablesMng>.Instance.loadCoroutine("CharaIllustIcon");
		yield return SingletonMono<GS_AddressablesMng>.Instance.loadCoroutine("PuzzleIcon_Sp");


		for (int i = 0; i < buttons.Count; i++)
		{
			yield return buttons[i].setSprite();
		}
	}

	void _scrollPage(bool isNext)
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
		if (isNext)
		{
			SingletonMono<PS_GalleryMng>.Instance.playPageArrowR();
			// The flag is inverted relative to isNext: the next page uses movePage(false).
			scroll.movePage(false);
		}
		else
		{
			SingletonMono<PS_GalleryMng>.Instance.playPageArrowL();
			scroll.movePage(true);
		}
		SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
		// Keeps the same slot on the new page. Example: index 14 (page 1, slot 2) moved to page 2
		// gives 2 + 24 = 26.
		int index = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>()) % maxPageIllust + (scroll.CurrentPage * maxPageIllust);

		btnSelect = buttons[index].Btn;
		// If that slot is padding, falls back to the last non-empty button in the whole list.
		if (btnSelect.GetComponent<PS_BtnIllust>().IsEmpty)
		{
			btnSelect = buttons.Where(x => !x.GetComponent<PS_BtnIllust>().IsEmpty).Last().Btn;
		}
		btnSelect.Select();
	}

	void onIllustBtnEvent(string illustKey, bool isSp)
	{
		// 何かを選択したのでなくす
		EventSystem.current.SetSelectedGameObject(null);
		// From now on update routes input to _updateDetail instead of _updateMenu.
		SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail = true;
		// イラスト詳細表示
		detail.displayIllust(illustKey, isSp);

		// フッターアイコンを非アクティブにする
		SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(false);
	}

	void _updateMenu()
	{
		// 詳細表示していたら何もしない
		if (detail.IsOpen)
			return;


		var inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType))
		{
			if (btnSelect)
			{
				// Plays the press animation, then runs the button's click, which reaches
				// onIllustBtnEvent for an illustration.
				btnSelect.GetComponent<Animator>().SetTrigger("Click");
				btnSelect.onClick?.Invoke();
			}
		}
		else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, inputType))
		{
			// ページ戻る
			_scrollPage(false);
		}
		else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, inputType))
		{
			// ページ送る
			_scrollPage(true);
		}
		else
		{
			Button btnOverwrit = null;

			// Handles held directions with repeat. If the cursor moved, the new button is adopted
			// and the cursor sound plays.
			GameMaster.navigateButtonRepeat(inputType, btnSelect, out btnOverwrit);

			if (btnOverwrit != btnSelect)
			{
				btnSelect = btnOverwrit;
				// イラスト選択SE
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
			}

		}

		// Runs only while the grid is active, since the method returns early when the detail view
		// is open.
		scroll.update();
	}

	void _updateDetail()
	{
		if (!detail.IsOpen)
			return;

		// Closing restores the footer icons and, one frame later, the scroll page and focus of
		// btnSelect.
		detail.update();

		var inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType) ||
			GameInput.getCancelKey())
		{
			// 隠す
			detail.hiddenIllust();
			// フッターアイコンをアクティブにする
			SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(true);
			// ちょっと待ってからセットアップする
			StartCoroutine(coDelaySetup());
		}
		else if (GameInput.getKeyDown(GS_Input.E_KEY.Y, inputType))
		{
			if (detail.IsShowDot)
				detail.hiddenDot();
			else
				detail.showDot();
		}
		// 左にスクロールでイラストがある場所まで送る
		else if (GameInput.getKeyDown(GS_Input.E_KEY.L1, inputType))
		{
			// 詳細表示のイラストを前に送る
			int nIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>());
			// Steps back one list index. Below 0 it wraps to the last obtained button; otherwise
			// the previous button is taken whether obtained or not.
			nIndex--;

			// 最初なら後ろのボタンまで持ってくる
			if (nIndex < 0)
			{
				var lastBtn = buttons.Where(x => x.IsGet).Last();
				btnSelect = lastBtn.Btn;
				lastBtn.onButton();
				return;
			}

			var nextBtn = buttons[nIndex];

			btnSelect = nextBtn.Btn;
			nextBtn.onButton();
		}
		// 右にスクロールでイラストがある場所まで送る
		else if (GameInput.getKeyDown(GS_Input.E_KEY.R1, inputType))
		{
			// 詳細表示のイラストを次に送る
			int nIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>());
			// Steps forward with wrap to 0. If the next button is not obtained, jumps to the first
			// obtained one, so with obtained buttons listed first this cycles among them.
			nIndex++;

			// 末尾を超えていたら最初に戻す
			if (nIndex >= buttons.Count)
			{
				nIndex = 0;
			}

			var nextBtn = buttons[nIndex];
			if (nextBtn.IsGet)
			{
				btnSelect = nextBtn.Btn;
				nextBtn.onButton();
			}
			else
			{
				var firstBtn = buttons.Where(x => x.IsGet).First();
				btnSelect = firstBtn.Btn;
				firstBtn.onButton();
			}
		}
	}

	///========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	///========================================================================
	public void init()
	{
		isFirstOpen = true;
		// Must be set before _generatePage, which divides by it to count pages.
		maxPageIllust = 12;
		buttons = new List<PS_BtnIllust>();
		hasIllustCount = Singleton<GameData>.Instance.IllustSaveData.getHasIllustCount();
		maxIllustCount = Singleton<GameData>.Instance.IllustSaveData.getMaxIllustCount();

		_generatePage();


		// 取得率のテキスト更新
		float data = (float)hasIllustCount / (float)maxIllustCount * 100;

        // Exactly 100 prints "100 %" with no decimals; otherwise one decimal, e.g. 20 of 43 gives
        // 46.51..., shown as "46.5 %".
        if (data == 100)
        {
            txtAcquisitionRate.SetText(string.Format("{0:000} %", data));
        }
        else
        {
            txtAcquisitionRate.SetText(string.Format("{0:0.0} %", data));
        }

        detail.init();
		drawStyle.hide();
	}

	///========================================================================
	/// <summary>
	/// メイン更新
	/// </summary>
	///========================================================================
	public void update()
	{
		// IsDisplayDetail decides which input handler runs this frame.
		if (!SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
			_updateMenu();
		else
			_updateDetail();
	}
	public void show()
	{
		drawStyle.startActIn();

		// Shows the page number for the page the scroll is on, counting from 1.
		SingletonMono<PS_GalleryMng>.Instance.initPageNum(scroll.CurrentPage + 1, maxPage);


		if(isFirstOpen)
		{
			isFirstOpen = false;
			// Sprites are built only on the first show, after the buttons already exist from init.
			StartCoroutine(setSprite());
		}
	}
	public void hide()
	{
		drawStyle.startActOut();
	}

	/// <summary>
	/// Releases the detail view's illustration and the Other and Chara icon sets.
	/// </summary>
	public void release()
	{
		detail.releaseIllust();

		SingletonMono<GS_AddressablesMng>.Instance.release("OtherIllustIcon");
		SingletonMono<GS_AddressablesMng>.Instance.release("CharaIllustIcon");
	}

	/// <summary>
	/// Clicks the cursor only while the grid is active and no detail view is shown.
	/// </summary>
	public void decision()
	{
		if (detail.IsOpen)
			return;

		if (SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
			return;



		if (btnSelect)
			btnSelect.onClick?.Invoke();
	}

	///========================================================================
	/// <summary>
	/// ボタンから呼ばれる
	/// </summary>
	///========================================================================
	public void onClick(GameObject go)
	{
		// Dispatches by the name of the sending object. The Illust_ and Btn_Page_ cases step
		// through illustrations the same way as L1/R1 in _updateDetail.
		switch (go.name)
		{
			case "Btn_Illust":
				{
					if (btnSelect)
						btnSelect.onClick?.Invoke();
					break;
				}
			case "Arrow_L":
				_scrollPage(false);
				break;
			case "Arrow_R":
				_scrollPage(true);
				break;
			case "Illust_L":
				{
					// 詳細表示のイラストを前に送る
					int nIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>());
					nIndex--;

					// 最初なら後ろのボタンまで持ってくる
					if (nIndex < 0)
					{
						var lastBtn = buttons.Where(x => x.IsGet).Last();
						btnSelect = lastBtn.Btn;
						lastBtn.onButton();
						return;
					}

					var nextBtn = buttons[nIndex];

					btnSelect = nextBtn.Btn;
					nextBtn.onButton();
					return;
				}
			case "Illust_R":
				{
					// 詳細表示のイラストを次に送る
					int nIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>());
					nIndex++;

					// 末尾を超えていたら最初に戻す
					if (nIndex >= buttons.Count)
					{
						nIndex = 0;
					}

					var nextBtn = buttons[nIndex];
					if (nextBtn.IsGet)
					{
						btnSelect = nextBtn.Btn;
						nextBtn.onButton();
						return;
					}
					else
					{
						var firstBtn = buttons.Where(x => x.IsGet).First();
						btnSelect = firstBtn.Btn;
						firstBtn.onButton();
						return;
					}
				}
			case "Dot":
				// The dot view toggles only while the detail view is both flagged and open.
				if (SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail && detail.IsOpen)
				{
					if (detail.IsShowDot)
					{
						detail.hiddenDot();
					}
					else
					{
						detail.showDot();
					}
				}
				break;
			case "Back":
				// 戻る処理を通す
				if (SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail)
				{
					detail.hiddenIllust();
					// フッターアイコンをアクティブにする
					SingletonMono<PS_GalleryMng>.Instance.setFooterIconActive(true);
					// ちょっと待ってからセットアップする
					StartCoroutine(coDelaySetup());
				}
				break;
			case "Btn_Page_L":
				{
					int nIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>());
					nIndex--;

					// 最初なら後ろのボタンまで持ってくる
					if (nIndex < 0)
					{
						var lastBtn = buttons.Where(x => x.IsGet).Last();
						btnSelect = lastBtn.Btn;
						lastBtn.onButton();
						return;
					}

					var nextBtn = buttons[nIndex];

					btnSelect = nextBtn.Btn;
					nextBtn.onButton();
				}
				break;
			case "Btn_Page_R":
				{
					int nIndex = buttons.IndexOf(btnSelect.GetComponent<PS_BtnIllust>());
					nIndex++;

					// 末尾を超えていたら最初に戻す
					if (nIndex >= buttons.Count)
					{
						nIndex = 0;
					}

					var nextBtn = buttons[nIndex];
					if (nextBtn.IsGet)
					{
						btnSelect = nextBtn.Btn;
						nextBtn.onButton();
						return;
					}
					else
					{
						var firstBtn = buttons.Where(x => x.IsGet).First();
						btnSelect = firstBtn.Btn;
						firstBtn.onButton();
						return;
					}
				}
		}
	}
	public void onEnter(GameObject go, PointerEventData eventData)
	{
		// Recorded before the checks below so onPointerUp knows the hovered button even when this
		// hover does not move the cursor.
		pointerEnter = go.GetComponent<Button>();
		//スクロールでボタン押していないのを確認
		if (eventData.pointerClick != null)
		{
			//タップ反応を無効化
			eventData.eligibleForClick = false;
			return;
		}

		//現在フォーカスボタンと一致するならそのまま
		if (btnSelect == go.GetComponent<Button>())
			return;

		btnSelect = go.GetComponent<Button>();
		btnSelect.Select();
		SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
	}

	public void onExit(GameObject go, PointerEventData eventData)
	{
		pointerEnter = null;
	}
	public void onPointerUp(GameObject go, PointerEventData eventData)
	{
		// Nothing to do when the pointer ended outside every button.
		if (pointerEnter == null)
			return;

		// Released over a different button than the one pressed: the cursor moves to the hovered
		// button, with page update and sound.
		if (go == pointerEnter.gameObject)
			return;

		btnSelect = pointerEnter;
		btnSelect.Select();
		SingletonMono<PS_GalleryMng>.Instance.setCurrentPage(scroll.CurrentPage + 1);
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
	}
}

/*
 * Builds a paged grid of costume buttons for one character's head or body slot, then handles
 * selection, paging and costume changes. init runs _generateMenu, which reads the costume table,
 * creates pages and buttons, and fills the shared buttons list in grid order: a default-costume
 * button first, then one per costume, then empty filler. It then wires explicit navigation. Input
 * reaches the menu through update, through arrow clicks and through pointer callbacks. All of
 * these move btnSelect and keep the scroll page and page number in step with it. A chosen button
 * calls back into _changeCostumeEvent, which saves the new id and refreshes the preview.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PS_CostumeMenu : MonoBehaviour
{
	public enum E_COS_MENU_TYPE
	{
		HEAD,
		BODY
	}

	[SerializeField]
	private E_COS_MENU_TYPE menuType;

	[SerializeField]
	private PS_PageScroll scroll;

	[SerializeField]
	private PS_PageNum pageNum;

	[SerializeField]
	private PS_PageArrow pageArrow;

	/// <summary>
	/// Rows per page; columns come from the page prefab's GridLayoutGroup.
	/// </summary>
	[SerializeField]
	private int rowCount;

	[SerializeField]
	private PS_IconCostume currentCosIcon;

	private Costume scene;

	private PS_CostumePreview preview;

	private List<Button> buttons;

	private Button btnSelect;

	/// <summary>
	/// Button currently under the pointer, or null after it leaves; onPointerUp reads it.
	/// </summary>
	private Button pointerEnter;

	/// <summary>
	/// Stays false until _coDelaySetup has finished positioning the scroll after init.
	/// </summary>
	public bool IsEndSetup { get; private set; }

	private void _generateMenu()
	{
		int colCount = (SingletonMono<GS_AddressablesMng>.Instance.getData("Costume_Page") as GameObject).GetComponent<GridLayoutGroup>().constraintCount;
		int inPageBtnCount = rowCount * colCount;
		IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> costumeTable = _getCostumeTable();
		// The +1 reserves a slot for the default-costume button. With 4 columns and 3 rows (12 per
		// page) and 20 costumes: 21 buttons give ceil(21/12) = 2 pages.
		int pageCount = (int)Mathf.Ceil((float)(costumeTable.Count + 1) / (float)inPageBtnCount);
		U_CHARA charaData = Singleton<GameData>.Instance.CharaData.getCharaData(Singleton<GameData>.Instance.ChangeCosChara);
		string currentCosId = ((menuType != 0) ? charaData.BODY_ID : charaData.HEAD_ID);
		string defaultCosId = ((menuType != 0) ? GameDef.getDefaultBodyId(Singleton<GameData>.Instance.ChangeCosChara) : GameDef.getDefaultHeadId(Singleton<GameData>.Instance.ChangeCosChara));
		buttons = new List<Button>();
		Transform page = null;
		int btnIndex = 0;
		foreach (KeyValuePair<string, IReadOnlyDictionary<string, object>> item in costumeTable)
		{
			string cosId = item.Value["CosID"].ToString();
			// btnIndex counts every slot, including the default button, so a new page starts at
			// each multiple of the page size.
			if (btnIndex % inPageBtnCount == 0)
			{
				int pageIndex = btnIndex / inPageBtnCount;
				page = _generateGoPage(pageIndex);
			}
			// The default button takes slot 0 ahead of the first table entry, so it always sits at
			// buttons[0].
			if (btnIndex == 0)
			{
				PS_BtnCostume defaultBtn = _generateBtnDefaultCos(page);
				if (currentCosId == defaultCosId)
				{
					defaultBtn.setActiveSettingUp(true);
				}
				btnIndex++;
			}
			PS_BtnCostume cosBtn = _generateBtnCos(page, cosId);
			btnIndex++;
			if (cosId == currentCosId)
			{
				cosBtn.setActiveSettingUp(true);
			}
		}
		// Pads the last page with empty buttons, so every index the navigation below reaches
		// exists. In the 20-costume example, btnIndex ends at 21 and three empties fill slots 21
		// to 23.
		if (btnIndex != pageCount * inPageBtnCount)
		{
			for (; btnIndex < pageCount * inPageBtnCount; btnIndex++)
			{
				_generateBtnEmpty(page);
			}
		}
		pageNum.init(1, pageCount);
		_setBtnNav(buttons, inPageBtnCount, colCount, rowCount);
		for (int i = 0; i < buttons.Count; i++)
		{
			buttons[i].GetComponent<PS_BtnCostume>().navigationOptimization();
		}
	}

	/// <summary>
	/// The parameter pageNum hides the field of the same name. Each page is offset to the right by
	/// its index times the scroll distance, so page 2 sits at 2 × ScrollDistance.
	/// </summary>
	private Transform _generateGoPage(int pageNum)
	{
		Transform transform = (Instantiate(SingletonMono<GS_AddressablesMng>.Instance.getData("Costume_Page") as GameObject) as GameObject).transform;
		transform.name = $"Page_{pageNum}";
		transform.transform.localPosition = Vector3.right * (float)pageNum * scroll.ScrollDistance;
		transform.SetParent(scroll.Content, worldPositionStays: false);
		return transform;
	}

	private PS_BtnCostume _generateBtnDefaultCos(Transform page)
	{
		GameObject original = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Costume") as GameObject;
		PS_BtnCostume _defaultBtn = (Instantiate(original) as GameObject).GetComponent<PS_BtnCostume>();
		_defaultBtn.transform.SetParent(page, worldPositionStays: false);
		_defaultBtn.initDefault(Singleton<GameData>.Instance.ChangeCosChara, menuType, _changeCostumeEvent);
		// Pointer events are forwarded with the button's own GameObject, so the handlers can tell
		// which button was entered, left or released.
		if ((bool)_defaultBtn.GetComponent<CP_ButtonEx>())
		{
			_defaultBtn.GetComponent<CP_ButtonEx>().onEnter.AddListener(delegate(GameObject go, PointerEventData pointer)
			{
				onEnter(_defaultBtn.gameObject, pointer);
			});
			_defaultBtn.GetComponent<CP_ButtonEx>().onExit.AddListener(delegate(GameObject go, PointerEventData pointer)
			{
				onExit(_defaultBtn.gameObject, pointer);
			});
			_defaultBtn.GetComponent<CP_ButtonEx>().onUp.AddListener(delegate(GameObject go, PointerEventData pointer)
			{
				onPointerUp(_defaultBtn.gameObject, pointer);
			});
		}
		Button button = _defaultBtn.GetComponent<Button>();
		// Adding to the shared list in creation order keeps each list index equal to the button's
		// grid position.
		buttons.Add(button);
		return _defaultBtn;
	}

	private PS_BtnCostume _generateBtnCos(Transform page, string cosId)
	{
		GameObject original = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Costume") as GameObject;
		PS_BtnCostume _cosBtn = (Instantiate(original) as GameObject).GetComponent<PS_BtnCostume>();
		_cosBtn.transform.SetParent(page, worldPositionStays: false);
		_cosBtn.init(cosId, _changeCostumeEvent);
		if ((bool)_cosBtn.GetComponent<CP_ButtonEx>())
		{
			_cosBtn.GetComponent<CP_ButtonEx>().onEnter.AddListener(delegate(GameObject go, PointerEventData pointer)
			{
				onEnter(_cosBtn.gameObject, pointer);
			});
			_cosBtn.GetComponent<CP_ButtonEx>().onExit.AddListener(delegate(GameObject go, PointerEventData pointer)
			{
				onExit(_cosBtn.gameObject, pointer);
			});
			_cosBtn.GetComponent<CP_ButtonEx>().onUp.AddListener(delegate(GameObject go, PointerEventData pointer)
			{
				onPointerUp(_cosBtn.gameObject, pointer);
			});
		}
		Button button = _cosBtn.GetComponent<Button>();
		buttons.Add(button);
		return _cosBtn;
	}

	private void _generateBtnEmpty(Transform page)
	{
		GameObject original = SingletonMono<GS_AddressablesMng>.Instance.getData("Btn_Costume") as GameObject;
		PS_BtnCostume emptyBtn = (Instantiate(original) as GameObject).GetComponent<PS_BtnCostume>();
		emptyBtn.transform.SetParent(page, worldPositionStays: false);
		emptyBtn.initEmpty();
		Button button = emptyBtn.GetComponent<Button>();
		// Disabling the Button stops clicks, but the entry stays in the list so indexes and
		// navigation still line up.
		button.enabled = false;
		buttons.Add(button);
	}

	private IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> _getCostumeTable()
	{
		return (menuType != 0) ? Singleton<GameData>.Instance.CostumeTable.getBodyTableData() : Singleton<GameData>.Instance.CostumeTable.getHeadTableData();
	}

	/// <summary>
	/// The case numbers assume 4 columns and 3 rows. Cases 0–3 are the top row, 4–7 the middle and
	/// 8–11 the bottom. Up from the top row and down from the bottom row wrap through
	/// lastRowOffset; left and right wrap at the row ends. For example, with lastRowOffset = 8,
	/// pressing up on slot 1 goes to slot 9. Using i % inPageBtnCount keeps the links inside the
	/// button's own page.
	/// </summary>
	private void _setBtnNav(List<Button> btns, int inPageBtnCount, int inPageColCount, int inPageRowCount)
	{
		int lastRowOffset = inPageColCount * (inPageRowCount - 1);
		for (int i = 0; i < btns.Count; i++)
		{
			Navigation navigation = default(Navigation);
			navigation.mode = Navigation.Mode.Explicit;
			switch (i % inPageBtnCount)
			{
			case 0:
				navigation.selectOnRight = btns[i + 1];
				navigation.selectOnDown = btns[i + inPageColCount];
				navigation.selectOnUp = btns[i + lastRowOffset];
				navigation.selectOnLeft = btns[i + (inPageColCount - 1)];
				break;
			case 1:
			case 2:
				navigation.selectOnLeft = btns[i - 1];
				navigation.selectOnRight = btns[i + 1];
				navigation.selectOnDown = btns[i + inPageColCount];
				navigation.selectOnUp = btns[i + lastRowOffset];
				break;
			case 3:
				navigation.selectOnLeft = btns[i - 1];
				navigation.selectOnDown = btns[i + inPageColCount];
				navigation.selectOnUp = btns[i + lastRowOffset];
				navigation.selectOnRight = btns[i - (inPageColCount - 1)];
				break;
			case 4:
				navigation.selectOnRight = btns[i + 1];
				navigation.selectOnUp = btns[i - inPageColCount];
				navigation.selectOnDown = btns[i + inPageColCount];
				navigation.selectOnLeft = btns[i + (inPageColCount - 1)];
				break;
			case 5:
			case 6:
				navigation.selectOnRight = btns[i + 1];
				navigation.selectOnLeft = btns[i - 1];
				navigation.selectOnUp = btns[i - inPageColCount];
				navigation.selectOnDown = btns[i + inPageColCount];
				break;
			case 7:
				navigation.selectOnLeft = btns[i - 1];
				navigation.selectOnUp = btns[i - inPageColCount];
				navigation.selectOnDown = btns[i + inPageColCount];
				navigation.selectOnRight = btns[i - (inPageColCount - 1)];
				break;
			case 8:
				navigation.selectOnRight = btns[i + 1];
				navigation.selectOnUp = btns[i - inPageColCount];
				navigation.selectOnDown = btns[i - lastRowOffset];
				navigation.selectOnLeft = btns[i + (inPageColCount - 1)];
				break;
			case 9:
			case 10:
				navigation.selectOnRight = btns[i + 1];
				navigation.selectOnLeft = btns[i - 1];
				navigation.selectOnUp = btns[i - inPageColCount];
				navigation.selectOnDown = btns[i - lastRowOffset];
				break;
			case 11:
				navigation.selectOnLeft = btns[i - 1];
				navigation.selectOnUp = btns[i - inPageColCount];
				navigation.selectOnDown = btns[i - lastRowOffset];
				navigation.selectOnRight = btns[i - (inPageColCount - 1)];
				break;
			}
			btns[i].navigation = navigation;
		}
	}

	/// <summary>
	/// Callback given to every costume button. A costume the player doesn't have only plays a check
	/// sound and changes nothing.
	/// </summary>
	private void _changeCostumeEvent(bool hasCostume, string cosId)
	{
		if (!hasCostume)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			return;
		}
		U_CHARA charaData = Singleton<GameData>.Instance.CharaData.getCharaData(Singleton<GameData>.Instance.ChangeCosChara);
		// The new id is written into charaData before the comparison. It is saved through
		// setCharaData only when the id actually changed.
		string prevCosId = "";
		if (menuType == E_COS_MENU_TYPE.HEAD)
		{
			prevCosId = charaData.HEAD_ID;
			charaData.HEAD_ID = cosId;
		}
		else
		{
			prevCosId = charaData.BODY_ID;
			charaData.BODY_ID = cosId;
		}
		if (_isDiffarentCos(prevCosId, cosId))
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeCostume", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			currentCosIcon.setCostumeIcon(cosId);
			Singleton<GameData>.Instance.CharaData.setCharaData(charaData);
			changeSettingUpBtn(prevCosId, cosId);
			// Tells the scene that a costume changed. The preview refreshes its model and then
			// plays the change animation.
			scene.IS_CHANGE_COS = true;
			preview.changeCostume();
			preview.playChangeCosAnim();
		}
		else
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		}
	}

	private bool _isDiffarentCos(string currentId, string newId)
	{
		if (!currentId.Equals(newId))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first frame wait lets the GridLayoutGroups place the buttons before the scroll jumps to
	/// the selected button's page. After a second wait, the groups are turned off so the layout
	/// stops being recalculated.
	/// </summary>
	private IEnumerator _coDelaySetup()
	{
		yield return new WaitForEndOfFrame();
		// The page comes from integer division of the selected button's list position.
		int pageNum = buttons.IndexOf(btnSelect) / 15;
		scroll.init(pageNum);
		yield return new WaitForEndOfFrame();
		foreach (Transform item in scroll.transform.Find("Content"))
		{
			item.GetComponent<GridLayoutGroup>().enabled = false;
		}
		IsEndSetup = true;
	}

	/// <summary>
	/// Keyboard confirm and decision() go through the button's own onClick, so they follow the same
	/// path as a mouse click.
	/// </summary>
	private void _changeCostume()
	{
		if ((bool)btnSelect)
		{
			btnSelect.onClick?.Invoke();
		}
	}

	private void _scrollPage(bool isNext)
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		if (isNext)
		{
			pageArrow.playArrowR();
			scroll.scrollRightPage();
		}
		else
		{
			pageArrow.playArrowL();
			scroll.scrollLeftPage();
		}
		// CurrentPage is zero-based, while the page number display counts from 1.
		pageNum.setCurrentPage(scroll.CurrentPage + 1);
		// Keeps the same slot on the new page. For example, index 14 (page 1, slot 2) moving to
		// page 0 becomes index 2.
		int btnIndex = buttons.IndexOf(btnSelect) % 12 + scroll.CurrentPage * 12;
		btnSelect = buttons[btnIndex];
		// If the slot on the new page is empty filler, selection falls back to the last non-empty
		// button in the whole list.
		if (btnSelect.GetComponent<PS_BtnCostume>().IsEmpty)
		{
			btnSelect = buttons.Where((Button x) => !x.GetComponent<PS_BtnCostume>().IsEmpty).Last();
		}
		btnSelect.Select();
	}

	/// <summary>
	/// scene and preview are stored before the buttons are built, because the costume callbacks use
	/// both. Setup ends asynchronously, so check IsEndSetup before relying on the scroll position.
	/// </summary>
	public void init(Costume scene, PS_CostumePreview preview)
	{
		this.scene = scene;
		this.preview = preview;
		IsEndSetup = false;
		_generateMenu();
		btnSelect = buttons[0];
		btnSelect.Select();
		this.scene.setCurrentCosIcon();
		StartCoroutine(_coDelaySetup());
	}

	/// <summary>
	/// Driven by the caller each frame rather than by Unity. Input is ignored while a page scroll
	/// is in progress, and only one action is handled per frame.
	/// </summary>
	public void update()
	{
		scroll.update();
		if (scroll.IsScrolling)
		{
			return;
		}
		GS_Input.E_TYPE iNo = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		if (GameInput.getKeyDown(GS_Input.E_KEY.A, iNo))
		{
			btnSelect.GetComponent<Animator>().SetTrigger("Click");
			_changeCostume();
			return;
		}
		if (GameInput.getKeyDown(GS_Input.E_KEY.L1, iNo))
		{
			_scrollPage(isNext: false);
			return;
		}
		if (GameInput.getKeyDown(GS_Input.E_KEY.R1, iNo))
		{
			_scrollPage(isNext: true);
			return;
		}
		GameMaster.navigateButtonRepeat(iNo, btnSelect, out var toNext);
		if (toNext != btnSelect)
		{
			btnSelect = toNext;
			// Moving the selection onto another page, for example through wrap-around navigation,
			// snaps the scroll to that page.
			int pageIndex = buttons.IndexOf(btnSelect) / 12;
			scroll.init(pageIndex);
			pageNum.setCurrentPage(scroll.CurrentPage + 1);
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		}
	}

	/// <summary>
	/// Runs each button's icon coroutine one after another, so the icons load in grid order.
	/// </summary>
	public IEnumerator coSetupCosIcon()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			yield return buttons[i].GetComponent<PS_BtnCostume>().coSetIcon();
		}
	}

	public void updateDefaultIcon()
	{
		GameDef.E_CHARA changeCosChara = Singleton<GameData>.Instance.ChangeCosChara;
		// Re-initialises the default button, which is always at index 0, for the character now
		// being changed.
		buttons[0].GetComponent<PS_BtnCostume>().initDefault(changeCosChara, menuType, _changeCostumeEvent);
	}

	public void changeSettingUpBtn(string prevCosId, string newCosId)
	{
		// Default costume ids map to buttons[0]; every other id is found by matching the button's
		// CosId.
		bool isPrevDefault = GameDef.isDefaultCos(prevCosId);
		bool isNewDefault = GameDef.isDefaultCos(newCosId);
		if (isPrevDefault)
		{
			buttons[0].GetComponent<PS_BtnCostume>().setActiveSettingUp(value: false);
		}
		else
		{
			buttons.Where((Button x) => x.GetComponent<PS_BtnCostume>().CosId == prevCosId).FirstOrDefault().GetComponent<PS_BtnCostume>().setActiveSettingUp(value: false);
		}
		if (isNewDefault)
		{
			buttons[0].GetComponent<PS_BtnCostume>().setActiveSettingUp(value: true);
		}
		else
		{
			buttons.Where((Button x) => x.GetComponent<PS_BtnCostume>().CosId == newCosId).FirstOrDefault().GetComponent<PS_BtnCostume>().setActiveSettingUp(value: true);
		}
	}

	public void activePage()
	{
		btnSelect.Select();
	}

	/// <summary>
	/// Entry point for the caller; it confirms the selected button the same way keyboard A does.
	/// </summary>
	public void decision()
	{
		_changeCostume();
	}

	public void onClick(GameObject go)
	{
		if (!scroll.IsScrolling)
		{
			// Arrows are told apart by their GameObject names.
			switch (go.name)
			{
			case "Arrow_L":
				_scrollPage(isNext: false);
				break;
			case "Arrow_R":
				_scrollPage(isNext: true);
				break;
			}
		}
	}

	public void onEnter(GameObject go, PointerEventData eventData)
	{
		pointerEnter = go.GetComponent<Button>();
		// When a press is already in progress, the click is cancelled rather than moving the
		// selection. Releasing over this button is then resolved in onPointerUp.
		if (eventData.pointerClick != null)
		{
			eventData.eligibleForClick = false;
		}
		else if (!scroll.IsScrolling && !(btnSelect == go.GetComponent<Button>()))
		{
			btnSelect = go.GetComponent<Button>();
			btnSelect.Select();
			int pageIndex = buttons.IndexOf(btnSelect) / 12;
			scroll.init(pageIndex);
			pageNum.setCurrentPage(scroll.CurrentPage + 1);
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		}
	}

	public void onExit(GameObject go, PointerEventData eventData)
	{
		pointerEnter = null;
	}

	public void onPointerUp(GameObject go, PointerEventData eventData)
	{
		// A press that started on one button and ends over another selects the hovered button
		// instead of clicking.
		if (!(pointerEnter == null) && !(go == pointerEnter.gameObject))
		{
			btnSelect = pointerEnter;
			btnSelect.Select();
			int pageIndex = buttons.IndexOf(btnSelect) / 12;
			scroll.init(pageIndex);
			pageNum.setCurrentPage(scroll.CurrentPage + 1);
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		}
	}
}

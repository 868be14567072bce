using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// お気に入りコスチュームメニュー
/// Six costume sets of the costume scene: A wears the selected set (or stores the current outfit in
/// an empty one), X stores the current outfit, Y deletes the set, cancel closes the menu.
/// </summary>
public class PS_FavoriteMenu : MonoBehaviour
{
	[SerializeField]
	private CP_DrawStyle			drawStyle = null;
	/// <summary>
	/// One button per set, SET_1 to SET_6; each GameObject also carries the Button that is selected.
	/// </summary>
	[SerializeField]
	private PS_BtnFavorite[]		favoriteBtns = null;
	[SerializeField]
	private PS_BtnGuideController	btnGuideController = null;

	private Costume				scene = null;
	private PS_CostumePreview	preview = null;
	private Button				btnSelect = null;

	/// <summary>
	/// Raised when the menu closes, so the scene can show its footer and preview again.
	/// </summary>
	public event Action OnCloseMenu;

	/// <summary>
	/// True from open until close, so the scene hands every update to this menu even while the
	/// open animation plays.
	/// </summary>
	public bool IsOpen { get; private set; } = false;

	/// <summary>
	/// 選択中のお気に入りボタン
	/// </summary>
	private PS_BtnFavorite _getSelectFavorite()
	{
		return this.btnSelect.GetComponent<PS_BtnFavorite>();
	}

	/// <summary>
	/// Whether btn belongs to one of the sets.
	/// </summary>
	private bool _isFavoriteBtn(Button btn)
	{
		for (int i = 0; i < this.favoriteBtns.Length; i++)
		{
			if (this.favoriteBtns[i].gameObject == btn.gameObject)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 現在のコスチュームを保存する
	/// </summary>
	private void _saveCos(PS_BtnFavorite btn)
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

		btn.saveCos();
		Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_FAVORITE_COS);
	}

	/// <summary>
	/// 保存されているコスチュームを削除する
	/// </summary>
	private void _deleteCos(PS_BtnFavorite btn)
	{
		// An empty set has nothing to delete.
		if (btn.IsEmpty)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			return;
		}

		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

		btn.deleteCos();
		Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_FAVORITE_COS);
	}

	/// <summary>
	/// 保存されているコスチュームに着替える
	/// </summary>
	private void _loadCos(PS_BtnFavorite btn)
	{
		U_FAVORITE_COSTUME setData = btn.loadCos();

		GameDef.E_CHARA chara = Singleton<GameData>.Instance.ChangeCosChara;
		U_CHARA charaData = Singleton<GameData>.Instance.CharaData.getCharaData(chara);
		// A copy, because charaData itself is changed below.
		U_CHARA prevCos = new U_CHARA(charaData.CHARA_ID, charaData.HEAD_ID, charaData.BODY_ID);

		// A default costume in a set stands for the default of whichever character is dressed now.
		string bodyId = GameDef.isDefaultCos(setData.BODY_ID) ? GameDef.getDefaultBodyId(chara) : setData.BODY_ID;
		string headId = GameDef.isDefaultCos(setData.HEAD_ID) ? GameDef.getDefaultHeadId(chara) : setData.HEAD_ID;

		if (prevCos.BODY_ID == bodyId && prevCos.HEAD_ID == headId)
		{
			// The outfit already worn: nothing changes.
			Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		}
		else
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeCostume", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

			charaData.BODY_ID = bodyId;
			charaData.HEAD_ID = headId;
			Singleton<GameData>.Instance.CharaData.setCharaData(charaData);

			this.scene.IS_CHANGE_COS = true;
			this.preview.changeCostume();
			this.preview.playChangeCosAnim();

			// Moves the equipped marks of both costume menus and refreshes the scene's set icons.
			this.scene.loadFavoriteCos(prevCos, charaData);
		}

		// Closing shows the preview again, so the outfit just worn can be seen.
		this._closeMenu();
	}

	/// <summary>
	/// 決定処理 : 登録済みなら着替え、空なら現在のコスチュームを登録
	/// </summary>
	private void _decision(PS_BtnFavorite btn)
	{
		if (btn.IsEmpty)
		{
			this._saveCos(btn);
		}
		else
		{
			this._loadCos(btn);
		}
	}

	/// <summary>
	/// メニューを閉じる
	/// </summary>
	private void _closeMenu()
	{
		this.IsOpen = false;
		this.btnGuideController.IsPlayAnim = false;
		this.drawStyle.startActOut();

		if (this.OnCloseMenu != null)
		{
			this.OnCloseMenu();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void init(Costume scene, PS_CostumePreview preview)
	{
		this.scene = scene;
		this.preview = preview;
		this.IsOpen = false;

		// The guide animates once the open animation has ended; update reads input only then.
		this.drawStyle.setEvent(() =>
		{
			this.btnGuideController.IsPlayAnim = true;
		},
		null);

		this.drawStyle.hide();
		this.btnGuideController.init();

		// The icons are drawn by open, since they follow the character being dressed then.
		this.btnSelect = this.favoriteBtns[0].GetComponent<Button>();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void update()
	{
		if (this.drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY)
		{
			return;
		}

		this.btnGuideController.update();

		GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

		// 閉じる
		if (GameInput.getCancelKey())
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			this._closeMenu();
			return;
		}

		// 着替え / 登録
		if (GameInput.getKeyDown(GS_Input.E_KEY.A, eType))
		{
			this.btnSelect.GetComponent<Animator>().SetTrigger("Click");
			this._decision(this._getSelectFavorite());
			return;
		}

		// 上書き登録
		if (GameInput.getKeyDown(GS_Input.E_KEY.X, eType))
		{
			this._saveCos(this._getSelectFavorite());
			return;
		}

		// 削除
		if (GameInput.getKeyDown(GS_Input.E_KEY.Y, eType))
		{
			this._deleteCos(this._getSelectFavorite());
			return;
		}

		GameMaster.navigateButtonRepeat(eType, this.btnSelect, out Button newSelect);
		// The cursor only moves between the sets' own buttons.
		if (newSelect != null && newSelect != this.btnSelect && this._isFavoriteBtn(newSelect))
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			this.btnSelect = newSelect;
		}
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void open()
	{
		// The default icons follow the character being dressed, which may have changed.
		this.updateIcon();

		this.IsOpen = true;
		this.btnSelect.Select();
		this.drawStyle.startActIn();
	}

	/// <summary>
	/// 全セットのアイコンを保存データから更新
	/// </summary>
	public void updateIcon()
	{
		for (int i = 0; i < this.favoriteBtns.Length; i++)
		{
			this.favoriteBtns[i].init();
		}
	}

	/// <summary>
	/// ボタン押下 : Matched by GameObject name; a set's own button passes its GameObject.
	/// </summary>
	public void onClick(GameObject go)
	{
		if (this.drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY)
		{
			return;
		}

		switch (go.name)
		{
			case "Back":
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
				this._closeMenu();
				break;

			case "Decision":
				this._decision(this._getSelectFavorite());
				break;

			case "Save":
				this._saveCos(this._getSelectFavorite());
				break;

			case "Delete":
				this._deleteCos(this._getSelectFavorite());
				break;

			default:
				// Any other name is looked up among the sets' own objects.
				for (int i = 0; i < this.favoriteBtns.Length; i++)
				{
					if (this.favoriteBtns[i].gameObject != go)
					{
						continue;
					}
					this.btnSelect = this.favoriteBtns[i].GetComponent<Button>();
					this.btnSelect.Select();
					this._decision(this.favoriteBtns[i]);
					break;
				}
				break;
		}
	}
}

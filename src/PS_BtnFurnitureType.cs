using System.Collections;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// One furniture type of the type menu for the slot being edited; types not owned cannot be
/// placed.
/// </summary>
public class PS_BtnFurnitureType : PS_NavOptimizeButton, UnityEngine.EventSystems.ISelectHandler,
	UnityEngine.EventSystems.IDeselectHandler
{
	[SerializeField]
	private Image          imgIcon     = null;
	[SerializeField]
	private Image          imgNotHave  = null;
	[SerializeField]
	private Image          imgNew      = null;
	[SerializeField]
	private Image          imgSettingUp = null;
	[SerializeField]
	private GameObject     goLoading   = null;

	/// <summary> 家具ID (例: "Furniture_03_05") </summary>
	private string furnitureId = "";

	/// <summary> 所持しているか </summary>
	public bool IsGet { get; private set; }

	/// <summary> 家具の種類 (1～) </summary>
	public int Type { get; private set; }

	// 見たか見てないかにより、NEWアイコンの表示非表示を行います
	private void _checkNew()
	{
		// Empty slots have no save entry, so they never show the new mark.
		bool isEnable = !this.IsEmpty && Singleton<GameData>.Instance.FurnitureData.isNew(this.furnitureId);
		this.imgNew.enabled = isEnable;
	}

	public void init(bool isGet, int parts, int type)
	{
		this.furnitureId = string.Format("Furniture_{0:00}_{1:00}", parts, type);
		this.IsGet = isGet;
		this.Type = type;
		// Resets every flag, because the buttons are reused each time the slot being edited
		// changes.
		this.IsEmpty = false;
		this.imgSettingUp.enabled = false;
		// The icon stays hidden until coLoadIcon sets the new part's sprite.
		this.imgIcon.enabled = false;
		this.imgNotHave.enabled = !isGet;
		this.goLoading.SetActive(isGet);
		this._checkNew();
	}

	public void initEmpty()
	{
		this.IsEmpty = true;
		this.IsGet = false;
		this.Type = 0;
		this.furnitureId = "";
		this.imgIcon.enabled = false;
		this.imgNotHave.enabled = false;
		this.imgNew.enabled = false;
		this.imgSettingUp.enabled = false;
		this.goLoading.SetActive(false);
	}

	public IEnumerator coLoadIcon(SpriteAtlas atlas)
	{
		// Only owned types show their icon; the others keep the not-owned image that init set.
		if (this.IsEmpty || !this.IsGet) yield break;
		this.imgIcon.sprite = GX_Sprite.getSprite(atlas, this.furnitureId);
		this.imgIcon.enabled = true;
		this.goLoading.SetActive(false);
		yield return null;
	}

	public void onButton()
	{
		if (this.IsEmpty)
		{
			return;
		}
		// Types not owned give only cancel feedback; the room plays the change sound for owned ones.
		if (!this.IsGet)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			return;
		}
		Singleton<GS_SceneMng>.Instance.getCurrentScene<PreviewHouse>().onChangeType(this.Type);
	}

	public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
	{
		if (this.IsEmpty)
		{
			return;
		}
		// Runs on both select and deselect, so the new mark clears as soon as focus touches the
		// button.
		Singleton<GameData>.Instance.FurnitureData.checkNew(this.furnitureId);
		this._checkNew();
	}

	public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
	{
		if (this.IsEmpty)
		{
			return;
		}
		Singleton<GameData>.Instance.FurnitureData.checkNew(this.furnitureId);
		this._checkNew();
	}

	public void setActiveSettingUpIcon(bool isActive)
	{
		this.imgSettingUp.enabled = isActive;
	}
}

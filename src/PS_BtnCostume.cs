/*
 * Drives one slot in a costume grid. One of three initializers sets it up as a listed costume, a
 * character's default costume or a blank filler, and the selection handlers keep its NEW badge in
 * step with the shared costume data. For ordinary slots, init only records state; the icon is
 * loaded later by running coSetIcon as a coroutine, which hides the loading indicator when it
 * finishes. Presses go to the callback given at initialization, together with the ownership flag
 * and the costume ID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PS_BtnCostume : PS_NavOptimizeButton, UnityEngine.EventSystems.ISelectHandler,
	UnityEngine.EventSystems.IDeselectHandler
{
	[SerializeField]
	private PS_IconCostume iconCostume = null;
	[SerializeField]
	private Image          iconEmpty   = null;
	[SerializeField]
	private Image          imgNew      = null;
	[SerializeField]
	private Image          imgSettingUp = null;
	[SerializeField]
	private GameObject     goLoading   = null;

	/// <summary>
	/// Callback set by init or initDefault; onButton passes it the ownership flag and the costume
	/// ID, so one of those must run before the button is pressed.
	/// </summary>
	private Action<bool, string> onButtonAction = null;

	/// <summary>
	/// Read from the costume data in init; initDefault forces it to true, so default costumes
	/// always count as owned.
	/// </summary>
	private bool hasCostume = false;
	private bool isDefault  = false;

	/// <summary> コスチュームID </summary>
	public string CosId { get; private set; }

	// 見たか見てないかにより、NEWアイコンの表示非表示を行います
	private void _checkNew()
	{
		bool isEnable = Singleton<GameData>.Instance.CostumeData.isNew(this.CosId);
		this.imgNew.enabled = isEnable;
	}

	public void init(string cosId, Action<bool, string> onButtonAction)
	{
		base.name = cosId;
		this.CosId = cosId;
		this.onButtonAction = onButtonAction;
		this.hasCostume = Singleton<GameData>.Instance.CostumeData.hasCostume(this.CosId);
		// No icon is drawn here; coSetIcon loads it later.
		this.iconEmpty.enabled = false;
		this.imgSettingUp.enabled = false;
		this._checkNew();
		this.IsEmpty    = false;
		this.isDefault  = false;
	}

	public void initDefault(GameDef.E_CHARA chara, PS_CostumeMenu.E_COS_MENU_TYPE menuType, Action<bool, string> onButtonAction)
	{
		if (menuType == PS_CostumeMenu.E_COS_MENU_TYPE.HEAD)
		{
			this.CosId = GameDef.getDefaultHeadId(chara);
		}
		else
		{
			this.CosId = GameDef.getDefaultBodyId(chara);
		}
		base.name = this.CosId;
		this.onButtonAction = onButtonAction;
		this.hasCostume = true;
		this.IsEmpty    = false;
		this.isDefault  = true;
		this.imgNew.enabled = false;
		this.imgSettingUp.enabled = false;
		this.iconEmpty.enabled = false;
		this.iconCostume.setCostumeIcon(this.CosId);
	}

	public void initEmpty()
	{
		this.IsEmpty = true;
		this.CosId = null;
		this.hasCostume = false;
		this.isDefault = false;
		base.name = "Empty";
		// Navigation is a struct, so changing its mode here has no effect until it is passed to
		// setNavigation; mode None keeps directional input from landing on the blank slot.
		var nav = this.Btn.navigation;
		nav.mode = Navigation.Mode.None;
		this.setNavigation(nav);
		this.imgNew.enabled = false;
		this.imgSettingUp.enabled = false;
		this.goLoading.SetActive(false);
		this.iconCostume.setEmpty();
	}

	public System.Collections.IEnumerator coSetIcon()
	{
		// Empty slots have a null CosId and are skipped, which leaves the icon that initEmpty set.
		if (string.IsNullOrEmpty(this.CosId)) yield break;
		yield return this.iconCostume.coSetCostumeIcon(this.CosId);
		this.goLoading.SetActive(false);
	}

	public void onButton()
	{
		this.onButtonAction(this.hasCostume, this.CosId);
	}
	
	public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
	{
		// Default costumes never show a NEW badge, so their seen-state is left untouched.
		if (this.isDefault)
		{
			return;
		}
		// After checkNew, _checkNew reads isNew again so the badge matches whatever checkNew
		// recorded.
		Singleton<GameData>.Instance.CostumeData.checkNew(this.CosId);
		this._checkNew();
	}

	public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
	{
		if (this.isDefault)
		{
			return;
		}
		Singleton<GameData>.Instance.CostumeData.checkNew(this.CosId);
		this._checkNew();
	}

	public void setActiveSettingUp(bool value)
	{
		this.imgSettingUp.enabled = value;
	}
}

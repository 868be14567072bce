/*
 * Shows and edits one saved favorite costume set, chosen by the serialized setId. init builds the
 * title from a localized format string and draws the stored body and head icons; where a stored ID
 * counts as default, it draws the default costume of the character whose costume is being changed.
 * saveCos copies that character's current body and head into the set, deleteCos clears both to
 * empty strings, and loadCos returns the stored data. init, saveCos and deleteCos each recompute
 * IsEmpty, so it matches what was last stored.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// お気に入りのコスチューム設定選択用ボタン
/// </summary>
public class PS_BtnFavorite : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI			  txtTitle = null;
	[SerializeField]
	private FavoriteCosData.E_COSTUME_SET setId;
	[SerializeField]
	private PS_IconCostume				 iconBody		= null;
	[SerializeField]
	private PS_IconCostume				 iconHead		= null;

	/// <summary>
	/// コスチュームが登録されているか :
	/// コスチュームを登録すると false
	/// </summary>
	public bool IsEmpty { get; private set; }

	/// <summary>
	/// どのコスチューム設定か
	/// </summary>
	public FavoriteCosData.E_COSTUME_SET SetId
	{
		get
		{
			return this.setId;
		}
	}

	/// <summary>
	/// 初期表示
	/// </summary>
	public void init()
	{
		// "コスチューム設定1"
		var rawTitle = Singleton<GameData>.Instance.getLabel("FAVORITE_BTN_TITLE");
		// The enum's numeric value is placed into the label format, so a set whose value is 2 is
		// titled with the number 2.
		var title = string.Format(rawTitle, (int)this.setId);
		this.txtTitle.GetComponent<CP_LanguageText>().updateText(title);

		// 保存されているコスチューム情報から表示を行う
		var setData = Singleton<GameData>.Instance.FavoriteCosData.getFavoriteData(this.setId);

		// お衣装
		if (GameDef.isDefaultCos(setData.BODY_ID))
		{
			// A default ID is not drawn as stored; the default body of the character now being
			// changed is looked up and shown through setDefaultCostume.
			var chara = Singleton<GameData>.Instance.ChangeCosChara;
			string today = GameDef.getDefaultBodyId(chara);
			this.iconBody.setDefaultCostume(today);
		}
		else
		{
			this.iconBody.setCostumeIcon(setData.BODY_ID);
		}

		// 頭
		if (GameDef.isDefaultCos(setData.HEAD_ID))
		{
			var chara = Singleton<GameData>.Instance.ChangeCosChara;
			string today = GameDef.getDefaultHeadId(chara);
			this.iconHead.setDefaultCostume(today);
		}
		else
		{
			this.iconHead.setCostumeIcon(setData.HEAD_ID);
		}

		// ID が全 "" かどうかで情報の有無を判定
		this.IsEmpty = setData.BODY_ID == "" && setData.HEAD_ID == "";
	}

	/// <summary>
	/// 現在のコスチュームを保存する
	/// </summary>
	public void saveCos()
	{
		U_CHARA charaData = Singleton<GameData>.Instance.CharaData.getCharaData(Singleton<GameData>.Instance.ChangeCosChara);
		// The character's current IDs are stored first, and the icons are then redrawn from the
		// same values.
		Singleton<GameData>.Instance.FavoriteCosData.setFavoriteData(this.setId, charaData.BODY_ID, charaData.HEAD_ID);

		this.iconBody.setCostumeIcon(charaData.BODY_ID);
		this.iconHead.setCostumeIcon(charaData.HEAD_ID);

		// お衣装
		if (GameDef.isDefaultCos(charaData.BODY_ID))
		{
			this.iconBody.setDefaultCostume(charaData.BODY_ID);
		}
		else
		{
			this.iconBody.setCostumeIcon(charaData.BODY_ID);
		}

		// 頭
		if (GameDef.isDefaultCos(charaData.HEAD_ID))
		{
			this.iconHead.setDefaultCostume(charaData.HEAD_ID);
		}
		else
		{
			this.iconHead.setCostumeIcon(charaData.HEAD_ID);
		}

		// 空=EMPTY から save し、値が保存された為
		// これ以降から EMPTY ではない
		this.IsEmpty = charaData.BODY_ID == "" && charaData.HEAD_ID == "";
	}

	/// <summary>
	/// 保存されているコスチュームを読み込む
	/// </summary>
	public U_FAVORITE_COSTUME loadCos()
	{
		return Singleton<GameData>.Instance.FavoriteCosData.getFavoriteData(this.SetId);
	}
	
	/// <summary>
	/// 保存されているコスチュームを削除する
	/// </summary>
	public void deleteCos()
	{
		Singleton<GameData>.Instance.FavoriteCosData.setFavoriteData(this.setId, "", "");
		
		// null では読み込めないので とりあえず "" で初期化
		this.iconBody.setCostumeIcon("");
		this.iconHead.setCostumeIcon("");

		// This matches the empty strings just stored, so a later init would give the same result.
		this.IsEmpty = true;
	}
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// One furniture slot of the house preview. It shows the furniture placed in the slot now, or a lock
/// while the house level has not opened the slot.
/// </summary>
public class PS_BtnFurniturePos : PS_NavOptimizeButton
{
	[SerializeField]
	private PS_RoomParts.E_PARTS parts = PS_RoomParts.E_PARTS.NONE;
	[SerializeField]
	private Image          imgIcon     = null;
	[SerializeField]
	private Image          imgLock     = null;

	/// <summary> 家具の設置場所 </summary>
	public PS_RoomParts.E_PARTS Parts
	{
		get
		{
			return this.parts;
		}
	}

	/// <summary> 設置場所が解放されているか </summary>
	public bool IsGet { get; private set; }

	public void init(bool isGet)
	{
		this.IsGet   = isGet;
		this.IsEmpty = false;
		this.imgLock.enabled = !isGet;
		this.checkCurrentIcon();
	}

	/// <summary>
	/// Shows the icon of the type placed in this slot in the live house data. The "Icon_Furniture"
	/// atlas must already be loaded, because getData only looks it up.
	/// </summary>
	public void checkCurrentIcon()
	{
		// Locked slots show only the lock.
		if (!this.IsGet)
		{
			this.imgIcon.enabled = false;
			return;
		}

		U_HOUSE house = Singleton<GameData>.Instance.HouseData.getHouseData((int)HouseSaveData.E_DATA_NO.THIS);
		int type = house.getType(this.parts);
		string furnitureId = string.Format("Furniture_{0:00}_{1:00}", (int)this.parts, type);

		SpriteAtlas atlas = SingletonMono<GS_AddressablesMng>.Instance.getData("Icon_Furniture") as SpriteAtlas;
		this.imgIcon.sprite  = GX_Sprite.getSprite(atlas, furnitureId);
		this.imgIcon.enabled = true;
	}

	public void onButton()
	{
		// Locked slots give only cancel feedback and never open the type menu.
		if (!this.IsGet)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
			return;
		}

		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
		Singleton<GS_SceneMng>.Instance.getCurrentScene<PreviewHouse>().selectFurniture(this.parts);
	}
}

/*
 * Shows a character's illustration icon, or a placeholder until the illustration is obtained. It
 * also sets up a clear-count display built on PS_PageNum, which initClearCount prepares and
 * updateClearCount fills.
 */
using UnityEngine;
using UnityEngine.UI;


public class PS_CharaClearIllustIcon : MonoBehaviour
{


	[SerializeField]
	private Image iconIllust;

	[SerializeField]
	private Sprite notGetIcon;

	[SerializeField]
	private PS_PageNum clearCount;


	public void setIllust(GameDef.E_STAGE stageType)
	{
		var idx = (int)stageType;
		// The key is built from the enum's integer value, so value 2 gives "CharaIllust_2". The
		// same key is used for the save check and the sprite name.
		var key = string.Format("CharaIllust_{0}", idx);
		if(Singleton<GameData>.Instance.IllustSaveData.isGet(key))
		{
			// The atlas is loaded before getData so the lookup can find it.
			SingletonMono<GS_AddressablesMng>.Instance.load("CharaIllustIcon");
			var sprite = GX_Sprite.getSprite(SingletonMono<GS_AddressablesMng>.Instance.getData("CharaIllustIcon") as UnityEngine.U2D.SpriteAtlas, key);
			this.iconIllust.sprite = sprite;
		}
		else
		{
			this.iconIllust.sprite = this.notGetIcon;
		}
	}


	public void initClearCount()
	{
		// Fixed upper value passed to the page display together with 0.
		var MAX_COUNT = 60;
		this.clearCount.init(0, MAX_COUNT);
	}


	public void updateClearCount(GameDef.E_STAGE charaType)
	{
		var clearCount = Singleton<GameData>.Instance.StageData.getCharaStageClearCount(charaType);
		this.clearCount.setCurrentPage(clearCount);
	}


}

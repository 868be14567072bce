/*
 * Fills a costume icon Image and toggles an optional clear stamp, depending on whether GameData
 * says the costume is owned. Owned costumes take their sprite through GS_AddressablesMng, from the
 * Icon_Head atlas when the id contains "Head" and from Icon_Body otherwise. Unowned ones show
 * notHasSprite and hide the stamp, except that the general setters hand default costumes to
 * setDefaultCostume. The stage-select variant also places and themes the stamp, and the coroutine
 * form runs the same steps before yielding one frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PS_IconCostume : MonoBehaviour
{

    [SerializeField] private Image iconCostume = null;
    [SerializeField] private Sprite notHasSprite = null;
    /// <summary>
    /// Optional: every stamp call is guarded, so the icon still works without one.
    /// </summary>
    [SerializeField] private PS_ClearStamp stamp = null;

    /// <summary>
    /// Unowned default costumes are delegated and the stamp is left as it is; any other unowned
    /// costume gets the placeholder and the stamp is hidden.
    /// </summary>
    public void setCostumeIcon(string costumeId)
    {
        if (Singleton<GameData>.Instance.CostumeData.hasCostume(costumeId))
        {
            var atlasName = "";
            // Contains is case-sensitive, so only ids with "Head" in exactly that case use the
            // head atlas.
            if (costumeId.Contains("Head"))
            {
                atlasName = "Icon_Head";
            }
            else
            {
                atlasName = "Icon_Body";
            }
            SingletonMono<GS_AddressablesMng>.Instance.load(atlasName);
            var iconSprite = GX_Sprite.getSprite(SingletonMono<GS_AddressablesMng>.Instance.getData(atlasName) as UnityEngine.U2D.SpriteAtlas, costumeId);

            if (iconSprite == null)
            {
                // アイコンデータが設定されていないならError用の画像差し替える
                this.iconCostume.sprite = null;
                // With no sprite, the Image draws a plain yellow rectangle, which marks a missing
                // atlas entry instead of leaving the previous icon.
                this.iconCostume.color = Color.yellow;
            }
            else {
                this.iconCostume.sprite = iconSprite;
                this.iconCostume.color = Color.white;
            }

            if (this.stamp != null)
            {
                this.stamp.setActive(true);
            }
        }
        else
        {
            if (GameDef.isDefaultCos(costumeId))
            {
                //リストにはないがdefaultのものは予めsetDefaultCostumeに任せる
                this.setDefaultCostume(costumeId);
            }
            else
            {
                this.iconCostume.sprite = this.notHasSprite;
                this.iconCostume.color = Color.white;
                if (this.stamp != null)
                {
                    this.stamp.setActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Unlike setCostumeIcon, an unowned default costume also gets the placeholder here. When the
    /// costume is owned, the stamp's pose is seeded with stageType + btnIdx.
    /// </summary>
    public void setCostumeIconFromStageSelect(string costumeId, int stageType, int btnIdx)
    {
        if (Singleton<GameData>.Instance.CostumeData.hasCostume(costumeId))
        {
            var atlasName = "";
            if (costumeId.Contains("Head"))
            {
                atlasName = "Icon_Head";
            }
            else {
                atlasName = "Icon_Body";
            }

            SingletonMono<GS_AddressablesMng>.Instance.load(atlasName);
            var iconSprite = GX_Sprite.getSprite(SingletonMono<GS_AddressablesMng>.Instance.getData(atlasName) as UnityEngine.U2D.SpriteAtlas, costumeId);

            if (iconSprite == null)
            {
                // アイコンデータが設定されていないならERROR用の画像差し替える
                this.iconCostume.sprite = null;
                this.iconCostume.color = Color.yellow;
            }
            else {
                this.iconCostume.sprite = iconSprite;
                this.iconCostume.color = Color.white;
            }

            if (this.stamp != null)
            {
                this.stamp.setActive(true);
                this.stamp.setPosAndRot(stageType + btnIdx);
                // stageType is reused as an E_CHARA value, so it must be a valid index into the
                // stamp sprite array.
                this.stamp.changeStampPattern((GameDef.E_CHARA)stageType);
            }
        }
        else
        {
            this.iconCostume.sprite = this.notHasSprite;
            this.iconCostume.color = Color.white;
            if (this.stamp != null)
            {
                this.stamp.setActive(false);
            }
        }
    }


    /// <summary>
    /// The work runs on the first MoveNext, when the coroutine starts; the trailing yield only
    /// delays completion by one frame for callers that wait on it.
    /// </summary>
    public IEnumerator coSetCostumeIcon(string costumeId)
    {
        if (Singleton<GameData>.Instance.CostumeData.hasCostume(costumeId))
        {
            var atlasName = "";
            if (costumeId.Contains("Head"))
            {
                atlasName = "Icon_Head";
            }
            else {
                atlasName = "Icon_Body";
            }

            SingletonMono<GS_AddressablesMng>.Instance.load(atlasName);
            var iconSprite = GX_Sprite.getSprite(SingletonMono<GS_AddressablesMng>.Instance.getData(atlasName) as UnityEngine.U2D.SpriteAtlas, costumeId);

            if (iconSprite == null)
            {
                // アイコンデータが設定されていないならERROR用の画像差し替える
                this.iconCostume.sprite = null;
                this.iconCostume.color = Color.yellow;
            }
            else {
                this.iconCostume.sprite = iconSprite;
                this.iconCostume.color = Color.white;
            }

            if (this.stamp != null)
            {
                this.stamp.setActive(true);
            }
        }
        else
        {
            if (GameDef.isDefaultCos(costumeId))
            {
                //リストにはないがdefaultのものは予めsetDefaultCostumeに任せる
                this.setDefaultCostume(costumeId);
            }
            else
            {
                this.iconCostume.sprite = this.notHasSprite;
                this.iconCostume.color = Color.white;
                if (this.stamp != null)
                {
                    this.stamp.setActive(false);
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Resolves the reward costume for the stage and forwards the enum's integer value as both
    /// stamp seed and stamp pattern.
    /// </summary>
    public void setCostumeIconFromStageId(string stageId, GameDef.E_STAGE stageType, int btnIdx)
    {
        var costumeId = Singleton<GameData>.Instance.StageRewardTable.getCostumeIdFromStageId(stageId);

        this.setCostumeIconFromStageSelect(costumeId, (int)stageType, btnIdx);
    }

    /// <summary>
    /// Shows the atlas sprite whether or not the costume is owned and never touches the stamp. A
    /// missing entry leaves a null sprite drawn in white.
    /// </summary>
    public void setDefaultCostume(string costumeId)
    {
        var atlasName = "";
        if (costumeId.Contains("Head"))
        {
            atlasName = "Icon_Head";
        }
        else
        {
            atlasName = "Icon_Body";
        }

        SingletonMono<GS_AddressablesMng>.Instance.load(atlasName);
        var iconSprite = GX_Sprite.getSprite(SingletonMono<GS_AddressablesMng>.Instance.getData(atlasName) as UnityEngine.U2D.SpriteAtlas, costumeId);

        this.iconCostume.sprite = iconSprite;
        this.iconCostume.color = Color.white;
    }

    /// <summary>
    /// Only disables the Image, and none of the setters here enable it again, so a hidden icon
    /// stays hidden after later calls.
    /// </summary>
    public void setEmpty()
    {
        this.iconCostume.enabled = false;
    }
}

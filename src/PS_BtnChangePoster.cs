/*
 * Drives one tile in a poster picker. init fills it from an illustration id, an icon and an owned
 * flag, initEmpty turns it into a blank slot, and onButton reacts to a press. Whether the tile is
 * the current poster comes from house data 0. The setting marker (goSetting, mirrored in
 * isSetting) is kept in step by init, showSettingUi and hiddenSettingUi. Selecting the tile clears
 * its new flag in the illustration save data and refreshes the badge.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PS_BtnChangePoster : PS_NavOptimizeButton, ISelectHandler
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Image imgNotHave;
    [SerializeField] private Image imgEmpty;
    [SerializeField] private Image imgNew;

    [SerializeField] private GameObject goSetting;
    /// <summary>
    /// Called with the illustration id and the icon sprite, only when an owned tile that is not yet
    /// the current poster is pressed.
    /// </summary>
    private Action<string, Sprite> onBtnEvent;
    private bool isSetting;

    public bool IsGet { get; private set; }
    public string IllustId { get; private set; }
    /// <summary>
    /// For a tile that is not owned, init never assigns the sprite, so this returns whatever the
    /// Image already holds.
    /// </summary>
    public Sprite IllustIcon { get { return imgIcon.sprite; } }

    private void _checkNew()
    {
        bool isNew = Singleton<GameData>.Instance.IllustSaveData.isNew(IllustId);
        imgNew.enabled = isNew;
    }

    public void init(bool isGet, Sprite icon, Action<string, Sprite> onBtnEvent, string illustId)
    {
        IsGet = isGet;
        this.onBtnEvent = onBtnEvent;
        IllustId = illustId;
        IsEmpty = false;
        _checkNew();

        if (isGet)
        {
            imgIcon.sprite = icon;
            imgNotHave.enabled = false;
            imgEmpty.enabled = false;
        }
        else
        {
            // 未取得の場合はマスク画像だけ出力
            imgIcon.enabled = false;
            imgEmpty.enabled = false;
        }

        // 現在の設定を参照
        var houseData = Singleton<GameData>.Instance.HouseData.getHouseData(0);
        // Plain string equality: the tile counts as set only when house 0's poster type matches
        // this id exactly.
        isSetting = houseData.getPosterType() == IllustId;
        if (isSetting)
        {
            goSetting.SetActive(true);
        }
        else
        {
            goSetting.SetActive(false);
        }
    }

    public void initEmpty()
    {
        IsEmpty = true;
        imgIcon.enabled = false;
        imgNotHave.enabled = false;
        imgNew.enabled = false;
        goSetting.SetActive(false);
    }

    public void onButton()
    {
        if (!IsGet)
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            return;
        }

        // Pressing the poster that is already set plays a different sound and does nothing more.
        if(isSetting)
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Check", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            return;
        }
        else
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
            // Only this tile's marker is turned on here. Another tile that still shows the marker
            // keeps it until its hiddenSettingUi runs.
            showSettingUi();
            onBtnEvent(this.IllustId, imgIcon.sprite);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        Singleton<GameData>.Instance.IllustSaveData.checkNew(IllustId);
        _checkNew();
    }

    /// <summary>
    /// 設定中のUI
    /// </summary>
    public void showSettingUi()
    {
        this.isSetting = true;
        this.goSetting.SetActive(true);
    }

    /// <summary>
    /// 設定中を解除
    /// </summary>
    public void hiddenSettingUi()
    {
        this.isSetting = false;
        this.goSetting.SetActive(false);
    }
}

/*
 * A settings button that binds one action to one of the four face keys. openSetting sets IsOpen,
 * shows the open object and highlights the text. update checks player one's A, B, X and Y and does
 * not consult IsOpen, so it acts whenever it is called. The first key found plays a confirm sound,
 * is saved through the shared setting data, updates the icon, raises onChangeKey with false and
 * closes the button. A button whose action is MAX binds no key: most methods return at once for
 * it, and opening it only raises onChangeKey with true.
 */
using System;
using UnityEngine;

/// <summary>キー設定ボタン</summary>
public class PS_BtnChangeKey : MonoBehaviour {
    //--------------------------------------------------------------------------------------------------
    // ■ public.
    //--------------------------------------------------------------------------------------------------

    // アクションタイプ
    public SettingSaveData.E_KEY_ACTION Action => this.actionType;

    /// <summary>オープン中か</summary>
    public bool IsOpen { get; private set; }

    /// <summary>キー変更イベント</summary>
    public event Action<bool> onChangeKey;

    //--------------------------------------------------------------------------------------------------
    /**
        @brief キー変更
    */
    //--------------------------------------------------------------------------------------------------
    private void _changeKey(GS_Input.E_KEY key)
    {
        // 設定を保存
        Singleton<GameData>.Instance.SettingData.setKey(this.actionType, key);

        // アイコンを変更
        this.iconKey.setIcon(key);

        // キー設定変更のイベント処理
        this.onChangeKey(false);

        // 設定終了
        this.closeSetting();
        this._onDeselect();
    }

    /// <summary>アイコン更新</summary>
    private void _setupIcon()
    {
        // The saved key is read back rather than cached, so the icon also reflects swaps that
        // SettingSaveData.setKey makes when another button takes this action's key.
        GS_Input.E_KEY key = Singleton<GameData>.Instance.SettingData.getKey(this.actionType);
        this.iconKey.setIcon(key);
    }

    /// <summary>選択中の演出</summary>
    public void _onSelect()
    {
        // A MAX button is skipped, so its text background objects are never toggled.
        if (actionType == SettingSaveData.E_KEY_ACTION.MAX)
        {
            return;
        }
        this.goTxtBgOn.SetActive(true);
        this.goTxtBgOff.SetActive(false);
    }
    /// <summary>非選択中の演出</summary>
    private void _onDeselect()
    {
        if (actionType == SettingSaveData.E_KEY_ACTION.MAX)
        {
            return;
        }
        this.goTxtBgOn.SetActive(false);
        this.goTxtBgOff.SetActive(true);
    }

    /// <summary>初期化</summary>
    public void init()
    {
        // For MAX, goBtnOn, the text backgrounds and the icon are all left as they are.
        if (actionType == SettingSaveData.E_KEY_ACTION.MAX)
        {
            return;
        }
        this.goBtnOn.SetActive(false);
        this._onDeselect();
        this._setupIcon();
    }

    public void update()
    {
        // Keys are tested in the order A, B, X, Y and each branch returns, so if several go down
        // on the same frame only the first in that order is bound.
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
        {
            // SE
            Singleton<GS_AudioMng>.Instance.playSE(
                "SE_Enter",
                GS_AudioMng.E_SE_PLAY_TYPE.LARGE,
                true);

            // _changeKey invokes onChangeKey without a null check, so a handler must be subscribed
            // before a key press reaches this point or the call throws.
            this._changeKey(GS_Input.E_KEY.A);
            return;
        }

        if (GameInput.getKeyDown(GS_Input.E_KEY.B, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
        {
            // SE
            Singleton<GS_AudioMng>.Instance.playSE(
                "SE_Enter",
                GS_AudioMng.E_SE_PLAY_TYPE.LARGE,
                true);

            this._changeKey(GS_Input.E_KEY.B);
            return;
        }

        if (GameInput.getKeyDown(GS_Input.E_KEY.X, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
        {
            // SE
            Singleton<GS_AudioMng>.Instance.playSE(
                "SE_Enter",
                GS_AudioMng.E_SE_PLAY_TYPE.LARGE,
                true);

            this._changeKey(GS_Input.E_KEY.X);
            return;
        }

        if (GameInput.getKeyDown(GS_Input.E_KEY.Y, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
        {
            // SE
            Singleton<GS_AudioMng>.Instance.playSE(
                "SE_Enter",
                GS_AudioMng.E_SE_PLAY_TYPE.LARGE,
                true);

            this._changeKey(GS_Input.E_KEY.Y);
            return;
        }
    }

    /// <summary>設定を開く</summary>
    public void openSetting()
    {
        // A MAX button never opens and IsOpen stays false; the listener receives true here,
        // whereas a completed key change sends false.
        if (actionType == SettingSaveData.E_KEY_ACTION.MAX){
            this.onChangeKey(true);
            return;
        }
        this.IsOpen = true;
        this.goBtnOn.SetActive(true);
        this._onSelect();
    }
    /// <summary>設定を閉じる</summary>
    public void closeSetting()
    {
        // Unlike the other methods there is no MAX check here, so goBtnOn is hidden for any
        // action, while _onDeselect still skips MAX.
        this.IsOpen = false;
        this.goBtnOn.SetActive(false);
        this._onDeselect();
    }

    /// <summary>
    /// Lets a caller refresh this icon after a change on another button may have swapped this
    /// action's key.
    /// </summary>
    public void updateIcon()
    {
        if (actionType == SettingSaveData.E_KEY_ACTION.MAX)
        {
            return;
        }
        this._setupIcon();
    }

    /// <summary>
    /// Public entry to the deselect visuals; it keeps the same MAX skip.
    /// </summary>
    public void onDeselect()
    {
        this._onDeselect();
    }

    //--------------------------------------------------------------------------------------------------
    // ■ private.
    //--------------------------------------------------------------------------------------------------

    [SerializeField]
    private SettingSaveData.E_KEY_ACTION actionType;    // アクションタイプ
    [SerializeField]
    private PS_IconKey iconKey;              // キー選択アイコン
   
    [SerializeField]
    private GameObject goBtnOn;    // 有効時の表示オブジェクト
    [SerializeField]
    private GameObject goTxtBgOn;   // テキスト有効時に表示する背景オブジェクト
    [SerializeField]
    private GameObject goTxtBgOff;  // テキスト無効時に表示する背景オブジェクト
}

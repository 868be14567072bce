/*
 * Skins a menu button for the currently selected character and relays its click and selection
 * events to subscribers. init reads the character from the shared GameData and copies that
 * character's sprites and frame colour onto the button's images, so it has to run before the
 * button is shown. onClick replays the illustration animation from its start, runs the click
 * handlers, then stops the animation one frame later through a coroutine. OnSelect relays the
 * EventSystem's selection callback.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 選択メニューボタン制御
/// </summary>
public class PS_SelectMenuButton : MonoBehaviour, ISelectHandler
{
    /// <summary>
    /// ボタン設定
    /// </summary>
    [Serializable]
    private class SelectMenuBtnSetting
    {
        /// <summary>背景下（オン）</summary>
        public Sprite bgUnder = default;

        /// <summary>背景上</summary>
        public Sprite bgOver = default;

        /// <summary>テキスト下</summary>
        public Sprite txtBg = default;

        /// <summary>枠線</summary>
        public Color frameColor = default;
    }

    /// <summary> クリック時Action </summary>
    public event Action OnClickAction = default;
    /// <summary> 押下状態遷移時Action </summary>
    public event Action OnSelectAction = default;

    /// <summary>背景下（オン）</summary>
    [SerializeField] Image bgUnderOn = default;
    /// <summary>背景下（オフ）</summary>
    [SerializeField] Image bgUnderOff = default;
    /// <summary>背景上（オン）</summary>
    [SerializeField] Image bgOverOn = default;
    /// <summary>背景上（オフ）</summary>
    [SerializeField] Image bgOverOff = default;
    /// <summary>テキスト背景（オン）</summary>
    [SerializeField] Image txtBgOn = default;
    /// <summary>テキスト背景（オフ）</summary>
    [SerializeField] Image txtBgOff = default;

    /// <summary>ボタン枠線</summary>
    [SerializeField] Image btnFrame = default;

    /// <summary>ボタンイラストアニメ</summary>
    [SerializeField] Animation btnIllustAnim = default;

    /// <summary>ボタン設定情報</summary>
    [SerializeField]
    [EnumIndex(typeof(GameDef.E_CHARA))]
    private SelectMenuBtnSetting[] btnSettings = default;

    /// <summary>
    /// イラストアニメーション終了待ち
    /// </summary>
    private IEnumerator _coDelayStop()
    {
        // アニメの途中でクリック判定に行ってしまうため、一瞬待つ
        yield return new WaitForEndOfFrame();
        btnIllustAnim.Stop();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void init()
    {
        GameDef.E_CHARA charaNo = Singleton<GameData>.Instance.CommonData.getSelectCharacter();

        // キャラクタに対応した情報を取得して画像反映
        var setting = btnSettings[(int)charaNo];
        // The on and off variants of each layer get the same sprite, so the character's art is the
        // same whichever variant is visible.
        bgUnderOn.sprite = setting.bgUnder;
        bgUnderOff.sprite = setting.bgUnder;
        bgOverOn.sprite = setting.bgOver;
        bgOverOff.sprite = setting.bgOver;
        txtBgOn.sprite = setting.txtBg;
        txtBgOff.sprite = setting.txtBg;
        btnFrame.color = setting.frameColor;
    }

    /// <summary>
    /// ボタン選択時
    /// </summary>
    public void onClick()
    {
        // ボタンイラストアニメ開始
        btnIllustAnim.Rewind();

        // 各ボタンのクリック処理
        OnClickAction();

        // Stop is deferred to the end of the current frame rather than called here, in the same
        // frame that Rewind reset the animation.
        StartCoroutine(_coDelayStop());

        return;
    }

    /// <summary>
    /// 選択状態に遷移した際
    /// </summary>
    /// <param name="eventData"></param>
    public void OnSelect(BaseEventData eventData)
    {
        // Called by the EventSystem through ISelectHandler whenever this object becomes selected;
        // like OnClickAction in onClick, the event is raised without a null check, so a handler
        // has to be subscribed first.
        OnSelectAction();
    }
}

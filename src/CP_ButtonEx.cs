/*
 * Extends the UI Button with four events that pass pointer enter, exit, down and up to listeners,
 * each with the button's GameObject and the pointer data. Exit, down and up run the base Button
 * handling first and then raise their event. Enter raises its event without the base call. The
 * click, select, deselect and submit overrides only pass through to the base class.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CP_ButtonEx : Button
{

    /// <summary>
    /// A serializable event type with no parameters. The public event fields below use the generic
    /// two-argument UnityEvent instead.
    /// </summary>
    [System.Serializable]
    public class PointerEnter : UnityEvent { }

    [System.Serializable]
    public class PointerExit : UnityEvent { }

    /// <summary>
    /// Every listener gets this button's GameObject as its first argument, so one handler can tell
    /// which of several buttons raised it.
    /// </summary>
    public UnityEvent<GameObject, PointerEventData> onEnter;  // ボタンカーソルが入った
    public UnityEvent<GameObject, PointerEventData> onExit;  // ボタンから出た
    public UnityEvent<GameObject, PointerEventData> onDown;  // ボタン押し込み
    public UnityEvent<GameObject, PointerEventData> onUp;  // ボタンを離した

    private bool bFolding_Enter = true;
    private bool bFolding_Exit  = false;
    private bool bFolding_Down  = false;
    private bool bFolding_Up    = false;

    /// <summary>
    /// カーソルが入った
    /// </summary>
    /// <param name="eventData"></param>

    public override void OnPointerEnter(PointerEventData eventData) {
        // The ?. operator skips the call when the event field is null, for example when it was
        // never assigned.
        onEnter?.Invoke(gameObject, eventData); 
    }


    public override void OnPointerExit (PointerEventData eventData)
    {
        // The base call runs first, so the Selectable state transition happens before listeners
        // see the exit.
        base.OnPointerExit(eventData);
        onExit?.Invoke(gameObject, eventData);
    }

    /// <summary>
    /// 押し込み
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        onDown?.Invoke(gameObject, eventData);
    }

    /// <summary>
    /// アップ
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        onUp?.Invoke(gameObject, eventData);
    }

    /// <summary>
    /// クリック
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Button's base handler is what raises the standard onClick event.
        base.OnPointerClick(eventData);
    }

    /// <summary>
    /// ディフォルト選択中（カーソル合わせ状態）
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
    }

    /// <summary>
    /// ディフォルト解除
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
    }

    /// <summary>
    /// サブミットされた
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);
    }
}

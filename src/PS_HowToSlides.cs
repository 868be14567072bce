/*
 * A settings menu item that pages through how-to slides. init resets the scroll to page 0 and the
 * counter to page 1 of MaxPage + 1. update advances the scroll each frame, then turns one page
 * left on L1 or the mouse forward button, or right on R1 or the mouse back button. changePage lets
 * a caller turn a page the same way. Each turn plays a cursor sound, runs the matching arrow
 * effect and shows the new page one-based. open and close run the base handling, then show or hide
 * the slide object.
 */
using static Settings_HowTo;
using UnityEngine;

/// <summary>操作方法スライド</summary>
public class PS_HowToSlides : PS_BaseSettingMenuItem {
    //--------------------------------------------------------------------------------------------------
    // ■ プロパティ.
    //--------------------------------------------------------------------------------------------------
    // private.
    [SerializeField]
    private E_SLIDE_TYPE slideType;// 操作スライドタイプ
    
    [SerializeField]
    private GameObject goSlide;   // スライド画像のオブジェクト
    [SerializeField]
    private PS_PageScroll pageScroll;  // ページスクロール

    [SerializeField]
    private PS_PageNum pageNum;  // ページ数

    [SerializeField]
    private PS_PageArrow arrow; // 両端ボタン演出

    //--------------------------------------------------------------------------------------------------
    // ■ private methods.
    //--------------------------------------------------------------------------------------------------
    private void _changePage(bool isRight)
    {
        // カーソルSE再生
        Singleton<GS_AudioMng>.Instance.playSE(
            "SE_Cursor", 
            GS_AudioMng.E_SE_PLAY_TYPE.LARGE,
            true);

        if (isRight)
        {
            // ページを右に移動
            this.pageScroll.scrollRightPage();
            // The arrow effect plays on every request, whatever the scroll does at the first or
            // last page.
            this.arrow.playArrowR();
        }
        else
        {
            // ページを左に移動
            this.pageScroll.scrollLeftPage();
            this.arrow.playArrowL();
        }

        // ページ表示を更新
        this.pageNum.setCurrentPage(this.pageScroll.CurrentPage + 1);  // 表示は1~とするため
    }

    //--------------------------------------------------------------------------------------------------
    // ■ public methods.
    //--------------------------------------------------------------------------------------------------
    public override void init()
    {
        // ページ初期化
        if (this.pageScroll != null)
        {
            // Pages are zero-based inside the scroll, so 0 is the first slide.
            this.pageScroll.init(0);
        }

        if (this.pageNum != null)
        {
            // MaxPage is treated as the last zero-based index, so the total shown is one more; for
            // example MaxPage 4 gives page 1 of 5.
            this.pageNum.init(1, this.pageScroll.MaxPage + 1);
        }
    }

    public override void update()
    {
        // If any of the three references is missing, neither scrolling nor page input runs.
        if (this.pageScroll == null ||
           this.pageNum == null ||
           this.arrow == null)
        {
            return;
        }
        
        // ページスクロールの表示を更新
        this.pageScroll.update();

        // 入力確認
        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        // ←
        if(GameInput.getKeyDown(GS_Input.E_KEY.L1, inputType)
         || GameInput.getMousePress(GS_Input.E_MOUSE.FORWARD, inputType))
        {
            // Left is tested first and returns, so pressing left and right on one frame turns only
            // left.
            this._changePage(false);
            return;
        }
        // →
        if (GameInput.getKeyDown(GS_Input.E_KEY.R1, inputType)
           || GameInput.getMousePress(GS_Input.E_MOUSE.BACK, inputType))
        {
            this._changePage(true);
            return;
        }
    }

    public override void open()
    {
        base.open();

        // スライドを表示
        this.goSlide.SetActive(true);
    }

    public override void close()
    {
        base.close();     
        
        // スライドを非表示
        this.goSlide.SetActive(false);
    }

    /// <summary>押されたボタンにあわせてページをスライドさせる </summary>
    /// <param name="isRight">右向きスライドならtrue</param>
    public void changePage(bool isRight) {
        // Goes through the same path as the key input, including the sound and the arrow effect.
        _changePage(isRight);
    }
}

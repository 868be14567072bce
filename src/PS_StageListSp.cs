/*
 * Shows one character's SP stages as a looping row of pages, with one PS_StagePageSp per stage id.
 * init builds the pages and picks the page that matches the last played stage; show and hide run
 * the list's in and out animation. update, called by the owner scene each frame, forwards to the
 * scroll and the current page and turns shoulder keys or mouse side buttons into page turns. Pages
 * report selection changes back through _changeInfo, which refreshes the info panel and the
 * illustration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// キャラで絞り込んだステージ一覧
/// </summary>
public class PS_StageListSp : MonoBehaviour
{
    [SerializeField]
    private GameDef.E_CHARA charaType;
    [SerializeField]
    private PS_PageScrollLoop pageScroll;
    [SerializeField]
    private PS_PageNum pageNum;
    [SerializeField]
    private CP_DrawStyle drawStyle;
    [SerializeField]
    private PS_StageInfo stageInfo;
    [SerializeField]
    private PS_ClearIllustSp clearIllust;
    [SerializeField]
    private GameObject prefPage;
    [SerializeField]
    private Animator animArrow;

    /// <summary>
    /// リスト表示中か
    /// </summary>
    public bool IsOpenList
    {
        get
        {
            return CP_DrawStyle.E_ACT_STATE.PLAY == drawStyle.getState();
        }
    }


    private StageSelectSp scene;
    private List<PS_StagePageSp> pageList;
    private int firstPage;

    /// <summary>
    /// The trigger hashes are computed once and shared by all instances.
    /// </summary>
    static public readonly int LEFT = Animator.StringToHash("Left");
    static public readonly int RIGHT = Animator.StringToHash("Right");

    /// <summary>
    /// 次ページへ切り替え
    /// </summary>
    private void _changeNextPage()
    {
        // With a single page there is nothing to turn to, so no sound or arrow animation plays.
        if (1 == pageList.Count)
        {
            return;
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        // The selected button slot is taken before the move so the new page selects the same slot,
        // e.g. the third button stays the third.
        int tmpBtnIdx = pageList[pageScroll.CurrentPage].getSelectBtnIdx();
        pageScroll.movePage(false);
        // CurrentPage is zero-based, while the page counter shows one-based numbers.
        pageNum.setCurrentPage((pageScroll.CurrentPage + 1));
        pageList[pageScroll.CurrentPage].showPage(tmpBtnIdx);
        animArrow.SetTrigger(RIGHT);
    }


    /// <summary>
    /// 前ページへ切り替え
    /// </summary>
    private void _changePrevPage()
    {
        if (1 == pageList.Count)
        {
            return;
        }

        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
		int tmpBtnIdx = pageList[pageScroll.CurrentPage].getSelectBtnIdx();
		pageScroll.movePage(true);
		pageNum.setCurrentPage((pageScroll.CurrentPage + 1));
		pageList[pageScroll.CurrentPage].showPage(tmpBtnIdx);
        animArrow.SetTrigger(LEFT);
	}


    /// <summary>
    /// ステージを選択した
    /// </summary>
    private void _changeInfo(string stageId, int page)
    {
        stageInfo.changeStageInfo(stageId);

        // Only the part before the first underscore is used, e.g. "X_002" becomes "X". The page
        // value is the one-based number given in init.
        string[] tmpWordList = stageId.Split('_');
        clearIllust.checkClearIllust(tmpWordList[0], page);
        scene.resetAnimTimer();
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public void init(StageSelectSp scene)
    {
        this.scene = scene;
        firstPage = 0;
        string[] stageIdList = Singleton<GameData>.Instance.SpStageTable.getStageIdByChara(charaType);
        // The last played id is cut to its part before the first underscore so it matches the
        // per-page ids. With no match firstPage stays 0, and with several matches the last one
        // wins.
        string _lastPlayId = Singleton<GameData>.Instance.CommonData.getLastPlay().Split('_')[0];
        pageScroll.init();
        pageList = new List<PS_StagePageSp>();
        PS_StagePageSp tmpPage = null;

        for (int i = 0; i < stageIdList.Length; i++)
        {
            tmpPage = Instantiate(prefPage).GetComponent<PS_StagePageSp>();
            pageScroll.addItem(tmpPage.GetComponent<PS_LoopScrollItem>());
            tmpPage.init(this.scene, stageIdList[i], i + 1, _changeInfo);
            pageList.Add(tmpPage);

            if (_lastPlayId == stageIdList[i])
            {
                firstPage = i;
            }
        }
        
        pageNum.init((firstPage + 1), pageScroll.MaxPage);
        // The list starts hidden until show is called.
        drawStyle.hide();
    }


    /// <summary>
    /// 更新
    /// </summary>
    public void update()
    {
        pageScroll.update();
        pageList[pageScroll.CurrentPage].update();
        var kInput = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // Previous page is checked first and returns, so at most one page turn happens per frame.
        if (GameInput.getKeyDown(GS_Input.E_KEY.L1, kInput)
            || GameInput.getMousePress(GS_Input.E_MOUSE.FORWARD, GS_Input.E_TYPE.NO1))
        {
            _changePrevPage();
            scene.resetAnimTimer();
            return;
        }

        if (GameInput.getKeyDown(GS_Input.E_KEY.R1, kInput)
            || GameInput.getMousePress(GS_Input.E_MOUSE.BACK, GS_Input.E_TYPE.NO1))
        {
            _changeNextPage();
            scene.resetAnimTimer();
        }
    }


    /// <summary>
    /// リストを表示
    /// </summary>
    public void show()
    {
        drawStyle.startActIn();
        // firstPage is set only in init, so each show reopens the page chosen there.
        pageScroll.setStartPage(firstPage);
        // No index is passed, so the page keeps its own current selection.
        pageList[pageScroll.CurrentPage].showPage();
        pageNum.init((pageScroll.CurrentPage + 1), pageScroll.MaxPage);
    }


    /// <summary>
    /// リストを隠す
    /// </summary>
    public void hide()
    {
        drawStyle.startActOut();
    }


    /// <summary>
    /// 選択しているステージのIDを取得
    /// </summary>
    public string getSelectStageId()
    {
        return pageList[pageScroll.CurrentPage].getSelectStageId();
    }


    /// <summary>
    /// リリース処理
    /// </summary>
    public void release()
    {
        clearIllust.releaseIllust();
    }


    /// <summary>
    /// 決定
    /// </summary>
    public void decision()
    {
        pageList[pageScroll.CurrentPage].decision();
    }


    /// <summary>
    /// クリック処理
    /// </summary>
    public void onClick(GameObject go)
    {
        // Only the arrow objects named below turn pages; other names are ignored.
        switch (go.name)
        {
            case "Arrow_L":
                _changePrevPage();
                break;

            case "Arrow_R":
                _changeNextPage();
                break;
        }
    }
}

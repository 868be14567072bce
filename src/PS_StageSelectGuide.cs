/*
 * Drives the stage-select tutorial's text and highlight animation for each E_STEP.
 * PS_StageSelectTutorial calls changeNextStep with the new step, which loads that step's label,
 * fires the matching Animator trigger and starts the text animation. When the last message of a
 * step is done, _nextText raises onEndStep so the owner moves on to the next step. init also fits
 * the canvas to a 1920 by 1080 frame and gives it its own sorting layer.
 */
using System;

using System.Linq;

using UnityEngine;

/* ----------------------------------------------------------------------- 
 * [PS_PuzzleTutorial / 튜토리얼 가이드]
 * -----------------------------------------------------------------------*/
public class PS_StageSelectGuide : PS_BaseTutorialGuide
{
    /// <summary>
    /// One Animator trigger per guided step, hashed once; GUIDE_GOTO_PUZZLE uses the ShowText
    /// trigger.
    /// </summary>
    public static readonly int STAGE_INFO = Animator.StringToHash("StageInfo");
    public static readonly int MISSION_LIST = Animator.StringToHash("MissionList");
    public static readonly int MISSION_COUNTER = Animator.StringToHash("MissionCounter");
    public static readonly int COSTUME = Animator.StringToHash("Costume");
    public static readonly int PAGE_CLEAR = Animator.StringToHash("PageClear");
    public static readonly int TAB = Animator.StringToHash("Tab");
    public static readonly int WAIT = Animator.StringToHash("ShowText");

    // --------------------------------------------------------------------
    [SerializeField] private Canvas canvas;

    // --------------------------------------------------------------------
    public event Action onEndStep;

    // --------------------------------------------------------------------
    // Custom Method
    // --------------------------------------------------------------------

    /* ---------------------------------------------- 
	 * 단계별 텍스트 가져옴
	 * ----------------------------------------------*/
    private void _loadStepText(PS_StageSelectTutorial.E_STEP step)
    {
        // If the current label still has unshown parts, the next part is shown instead of
        // reloading, and the step argument is not used.
        if(IsStillStepMsg)
        {
            _setMsgText();
            return;
        }

        // Steps without a case, such as NONE and GOTO_PUZZLE, keep the empty string, which splits
        // into a single empty message.
        string text = "";
        switch (step)
        {
            case PS_StageSelectTutorial.E_STEP.GUIDE_STAGE_INFO:
                text = Singleton<GameData>.Instance.getLabel("TUTORIAL_GUIDE_STAGE_INFO");
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_MISSION_LIST:
                text = Singleton<GameData>.Instance.getLabel("TUTORIAL_GUIDE_MISSION_LIST");
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_MISSION_COUNTER:
                text = Singleton<GameData>.Instance.getLabel("TUTORIAL_GUIDE_MISSION_COUNTER");
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_COSTUME:
                text = Singleton<GameData>.Instance.getLabel("TUTORIAL_GUIDE_COSTUME");
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_PAGE_CLEAR:
                text = Singleton<GameData>.Instance.getLabel("TUTORIAL_GUIDE_PAGE_CLEAR");
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_CHARA_TAB:
                text = Singleton<GameData>.Instance.getLabel("TUTORIAL_GUIDE_CHARA_TAB");
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_GOTO_PUZZLE:
                text = Singleton<GameData>.Instance.getLabel("TUTORIAL_GUIDE_GOTO_PUZZLE");
                break;
        }

        // A label can hold several messages separated by SEPARATE_SYMBOL; each part becomes one
        // message, and empty parts are kept because of StringSplitOptions.None.
        msgData = text.Split(SEPARATE_SYMBOL, StringSplitOptions.None).ToList();

        _setMsgText();
    }

    private void _playAnim(PS_StageSelectTutorial.E_STEP step)
    {
        // Steps with no case leave the animator untouched.
        switch(step)
        {
            case PS_StageSelectTutorial.E_STEP.GUIDE_STAGE_INFO:
                animator.SetTrigger(STAGE_INFO);
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_MISSION_LIST:
                animator.SetTrigger(MISSION_LIST);
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_MISSION_COUNTER:
                animator.SetTrigger(MISSION_COUNTER);
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_COSTUME:
                animator.SetTrigger(COSTUME);
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_PAGE_CLEAR:
                animator.SetTrigger(PAGE_CLEAR);
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_CHARA_TAB:
                animator.SetTrigger(TAB);
                break;
            case PS_StageSelectTutorial.E_STEP.GUIDE_GOTO_PUZZLE:
                animator.SetTrigger(WAIT);
                break;
        }
    }

    // --------------------------------------------------------------
    // Override
    // --------------------------------------------------------------
    protected override void _nextText()
    {
        // 다음 스탭으로
        onEndStep();
    }

    // ---------------------------------------------- 
	// Public Method
	// ----------------------------------------------*/
    public override void init(float txtWaitTime, float txtSpeed, float waitNextTime)
    {
        base.init(txtWaitTime, txtSpeed, waitNextTime);

        // 캔버스 attribute 조정
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        canvas.GetComponent<RectTransform>().localScale = Vector3.one;
        canvas.transform.localPosition = Vector3.zero;

        // Override sorting puts this canvas on the BG_Front sorting layer regardless of its parent
        // canvas order.
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "BG_Front";
    }

    public void changeNextStep(PS_StageSelectTutorial.E_STEP step)
    {
        // Text is loaded before the text animation starts, with the highlight trigger fired
        // between them.
        _loadStepText(step);
        _playAnim(step);
        _playTextAnim();
    }

    public void hideGuideUI()
    {
        // Jumps layer 0 straight to the start of the Wait state instead of waiting for a
        // transition.
        animator.Play("Wait", 0, 0f);
    }
}

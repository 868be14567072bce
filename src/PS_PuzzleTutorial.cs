/*
 * Runs the puzzle-scene tutorial as a sequence of serialized steps, advancing one step at a time
 * and checking the player's gesture for each. init prepares every step and hooks each step's
 * onEndStep back to playNextStep, and the owner then calls update each frame. stepIdx starts at
 * -1, so playNextStep must run once before update reaches the step switch. PAINT and CROSS steps
 * compare a line's counts against a baseline recorded by setCheckLine, while TEXT_ONLY steps just
 * forward update to the step. After each advance, gesture checks are held off until a timer
 * reaches WAIT_TIME, and the SELECT key or a Menu click opens a skip window whose answer either
 * leaves the scene or resumes play.
 */
using UnityEngine;

using System.Text;

/* ----------------------------------------------------------------------- 
 * [PS_PuzzleTutorial / 퍼즐 튜토리얼]
 * -----------------------------------------------------------------------*/
public class PS_PuzzleTutorial : MonoBehaviour
{
    /// <summary>
    /// Threshold that timer must reach in update before canInput is turned back on after an
    /// advance.
    /// </summary>
    private const float WAIT_TIME = 0.5f;

    [SerializeField] private float txtWaitTime;
    [SerializeField] private float txtSpeed;
    /// <summary>
    /// Copied into timer at the end of playNextStep, so it is where the wait starts; with the
    /// default 0.5 the timer already meets WAIT_TIME, so the first update after an advance
    /// re-enables input and the one after that checks gestures.
    /// </summary>
    [SerializeField] private float waitNextTime = 0.5f;
    /// <summary>
    /// Played in array order; stepIdx indexes this array and equals its Length once the tutorial is
    /// over.
    /// </summary>
    [SerializeField] private PS_PuzzleTutorialStep[] steps;

    [SerializeField] private GameObject goSkip;
    [SerializeField] private GameObject goKey;
    [SerializeField] private GameObject goPaintKeyIcon;
    [SerializeField] private GameObject goCheckKeyIcon;
    [SerializeField] private PS_BtnGuideController btnGuideController;
    [SerializeField] private GameObject goBg;
    // ------------------------------------------------------------------
    // 퍼즐 씬
    private Puzzle scene;

    // Step용 라벨
    private StringBuilder sbStepLabel;

    // 체크해야하는 라인
    private PS_Line currentCheckLine;

    // 칠하기 키
    private GS_Input.E_KEY keyPaint;

    // Step 인덱스
    private int stepIdx;

    // 꾸욱 체크 횟수
    private int checkCount;

    // 키 입력 체크할지 여부
    private bool canInput;

    // 다음 튜토리얼 입력시 시간 체크용
    private float timer;

    // Step 라벨 접두어
    private const string PREFIX_TUTORIAL_STEP = "TUTORIAL_PUZZLE_STEP_{0}";

    // --------------------------------------------------------------------
    // Custom Method
    // --------------------------------------------------------------------
    /* ---------------------------------------------- 
	 * 튜토리얼 끝났는지
	 * ----------------------------------------------*/
    private bool _isFinish()
    {
        // playNextStep clamps stepIdx to at most steps.Length, so equality marks the end; an empty
        // array counts as finished only after playNextStep has moved stepIdx from -1 to 0.
        return stepIdx == steps.Length;
    }

    // --------------------------------------------------------------------
    // 칠하기 관련
    // --------------------------------------------------------------------
    /* ---------------------------------------------- 
	 * 칠하기 업데이트
	 * ----------------------------------------------*/
    private void _updatePaint()
    {
        // No line has been registered through setCheckLine for this step, so there is nothing to
        // compare.
        if (currentCheckLine == null)
        {
            return;
        }

        if (currentCheckLine.IsComplete)
        {
            // Advances only on release of the paint key or the left mouse button, not on the frame
            // the line becomes complete.
            if(GameInput.getKeyUp(GS_Input.E_KEY.PAINT, GameInput.getInputType(GS_Input.E_TYPE.NO1)) || GameInput.getMouseUp(GS_Input.E_MOUSE.LEFT, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
            {
                playNextStep();
            }
        }
        else
        {
            // checkCount is the paint count recorded in setCheckLine; once the count has grown
            // past it (baseline 2, now 3) the player has started painting, so the pen hint is
            // hidden.
            if (checkCount < currentCheckLine.getPaintCount())
            {
                steps[stepIdx].hidePen();
            }
        }
    }

    /* ---------------------------------------------- 
	 * 엑스 표시 업데이트
	 * ----------------------------------------------*/
    private void _updateCross()
    {
        if (currentCheckLine == null)
        {
            return;
        }

        // Unlike painting, cross completion advances at once without waiting for a key release.
        if (currentCheckLine.IsCrossComplete)
        {
            playNextStep();
        }
        else
        {
            // Same baseline check as painting, using the cross count recorded in setCheckLine.
            if (checkCount < currentCheckLine.getCrossCount())
            {
                steps[stepIdx].hidePen();
            }
        }
    }

    // --------------------------------------------------------------------
    // Text Tutorial
    // --------------------------------------------------------------------
    /* ---------------------------------------------- 
	 * 튜토리얼 업데이트
	 * ----------------------------------------------*/
    private void _updateTextTutorial()
    {
        steps[stepIdx].update();
    }

    /* ----------------------------------------
	 * 윈도우 버튼 클릭
	 * ----------------------------------------*/
    private void _onWindowClick(GameObject go, int eType)
    {
        // Reacts only to the skip window; other windows routed here are ignored.
        if (go.name == "Win_TutorialSkip")
        {
            // 예지만
            if (eType == (int)GS_WindowMng.E_BTN_TYPE.L)
            {
                // The L button confirms skipping: the tutorial is marked finished and the scene
                // changes, to SETTINGS when the tutorial is a replay (also unloading the SE_Talk
                // clip loaded in init) and to MAIN_MENU otherwise.
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
                // 튜토리얼 진행 체크
                Singleton<GameData>.Instance.IsFinishMainMenuTutorial = true;

                // 인게임에서 플레이 했을 경우
                if(Singleton<GameData>.Instance.IsRePlayTutorial)
                {
                    Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_Talk");
                    scene.changeScene(Conf_Game.E_SCENE.SETTINGS);
                }
                else
                {
                    scene.changeScene(Conf_Game.E_SCENE.MAIN_MENU);
                }
            }
            else
            {
                // Any other button cancels: the puzzle and the current step are resumed, undoing
                // the pause made in update.
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel");
                SingletonMono<PS_GameMng>.Instance.unpause();
                getCurrentStep().unpause();
            }

            // Closes the window for either answer.
            Singleton<GS_WindowMng>.Instance.closeWindow(0);
        }
    }

    // ---------------------------------------------- 
	// Public Method
	// ----------------------------------------------*/
    /* ---------------------------------------------- 
	 * 초기화
	 * ----------------------------------------------*/
    public void init(Puzzle scene)
    {
        this.scene = scene;
        // -1 means no step is shown yet; the first playNextStep clamps it to 0.
        stepIdx = -1;
        canInput = true;
        timer = 0.0f;
        keyPaint = Singleton<GameData>.Instance.SettingData.KEY_PAINT;
        goBg.SetActive(false);

        // Loaded with the GAME load type; the replay path of the skip window unloads it before
        // leaving.
        Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Talk", GS_AudioMng.E_LOAD_TYPE.GAME);

        // 튜토리얼 프레임의 각 스텝 초기화
        sbStepLabel = new StringBuilder();
        for (int i = 0; i < steps.Length; ++i)
        {
            // Builds labels TUTORIAL_PUZZLE_STEP_1, _2 and so on, one-based from i + 1; clearing
            // after each use lets one builder serve all steps.
            sbStepLabel.AppendFormat(PREFIX_TUTORIAL_STEP, i + 1);
            steps[i].init(txtWaitTime, txtSpeed, waitNextTime, sbStepLabel.ToString());
            // Every step's end-of-messages event calls playNextStep, which is how text and tip
            // steps move on.
            steps[i].onEndStep += playNextStep;
            sbStepLabel.Clear();
        }
        sbStepLabel = null;

        btnGuideController.init();
        btnGuideController.IsPlayAnim = true;
        // hide deactivates all steps and also goSkip and goKey, so the two lines after it must
        // come later to turn those two back on.
        hide();

        goSkip.SetActive(true);
        goKey.SetActive(true);
    }

    public void update()
    {
        // After the last step nothing is updated, including the button guide.
        if(_isFinish())
        {
            return;
        }

        btnGuideController.update();

        // 튜토리얼 스킵버튼
        if(GameInput.getKeyDown(GS_Input.E_KEY.SELECT, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
        {
            // Pauses the puzzle and the current step text before showing the window;
            // _onWindowClick undoes both on cancel.
            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");

            // 퍼즐 일시정지
            SingletonMono<PS_GameMng>.Instance.pause();
            // 튜토리얼 텍스트 일시정지
            getCurrentStep().pause();
            // 튜토리얼 스킵 윈도우 띄움
            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_TutorialSkip", null, _onWindowClick);
        }

        // 다음 튜토리얼 진행까지 대기시간
        if (!canInput)
        {
            // During the wait after an advance no gesture is checked; timer starts from
            // waitNextTime set in playNextStep.
            timer += Time.deltaTime;

            if (timer >= WAIT_TIME)
            {
                canInput = true;
                timer = 0.0f;
            }
        }
        else
        {
            // 스텝별 튜토리얼 제스처 확인
            switch (steps[stepIdx].Type)
            {
                case PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT:
                    _updatePaint();
                    break;
                case PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.CROSS:
                    _updateCross();
                    break;
                case PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY:
                    _updateTextTutorial();
                    break;
            }
        }
    }

    /* ---------------------------------------------- 
	 * 다음 튜토리얼
	 * ----------------------------------------------*/
    public void playNextStep()
    {
        // Advances only if the tutorial has not started or the current step has no further
        // messages; otherwise the same step stays and only its next message is shown below.
        if(stepIdx == -1 || !steps[stepIdx].IsStillStepMsg)
        {
            // The clamp keeps stepIdx within 0..steps.Length: -1 becomes 0 for the first step, and
            // after the last step (Length - 1) it becomes Length, which _isFinish treats as done.
            stepIdx = Mathf.Clamp(stepIdx + 1, 0, steps.Length);

            // Blocks gesture checks in update until the wait elapses.
            canInput = false;

            if (_isFinish())
            {
                return;
            }

            // Shows the new step before hiding the previous one; index 0 has no predecessor to
            // hide.
            steps[stepIdx].gameObject.SetActive(true);

            if (stepIdx > 0)
            {
                steps[stepIdx - 1].gameObject.SetActive(false);
            }

            PS_PuzzleTutorialStep.E_TUTORIAL_TYPE nextType = steps[stepIdx].Type;

            // Shows only the key icon group for the gesture this step expects: paint for PAINT,
            // check for CROSS, neither for other types.
            if (nextType == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT)
            {
                goPaintKeyIcon.transform.parent.gameObject.SetActive(true);
                goCheckKeyIcon.transform.parent.gameObject.SetActive(false);
            }
            else if (nextType == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.CROSS)
            {
                goPaintKeyIcon.transform.parent.gameObject.SetActive(false);
                goCheckKeyIcon.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                goPaintKeyIcon.transform.parent.gameObject.SetActive(false);
                goCheckKeyIcon.transform.parent.gameObject.SetActive(false);
            }

            // Notifies the game manager only on a real step change, not on a follow-up message
            // within the same step.
            SingletonMono<PS_GameMng>.Instance.changeTutorialStep();
        }

        // Reached on both paths, including a repeated message in the same step; the finishing path
        // returns before this.
        timer = waitNextTime;

        steps[stepIdx].next();
        // The background is shown only for TEXT_ONLY steps.
        goBg.SetActive(steps[stepIdx].tutorialType == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY);
    }

    /* ---------------------------------------------- 
	 * 체크할 라인 설정
	 * ----------------------------------------------*/
    public void setCheckLine(PS_Line checkLine)
    {
        // Call after playNextStep has made stepIdx valid; the step type decides which count
        // becomes the baseline for _updatePaint or _updateCross.
        currentCheckLine = checkLine;

        if (steps[stepIdx].Type == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT)
        {
            checkCount = currentCheckLine.getPaintCount();
        }
        else
        {
            checkCount = currentCheckLine.getCrossCount();
        }
    }

    /* ----------------------------------------
	 * 현재 스텝 가져옴
	 * ----------------------------------------*/
    public PS_PuzzleTutorialStep getCurrentStep()
    {
        // Returns null once the tutorial has finished, when stepIdx equals steps.Length.
        if(steps.Length <= stepIdx)
        {
            return null;
        }

        return steps[stepIdx];
    }

    public void showTips()
    {
        // Forwards to the current step, so stepIdx must point at a valid step.
        steps[stepIdx].showTips();
    }

    /* ---------------------------------------------- 
	 * 숨기기
	 * ----------------------------------------------*/
    public void hide()
    {
        // Deactivates every step object plus the skip and key UI; goBg is left as it is.
        for(int i = 0; i < steps.Length; ++i)
        {
            steps[i].gameObject.SetActive(false);
        }

        goSkip.SetActive(false);
        goKey.SetActive(false);
    }

    /* ---------------------------------------------- 
	 * 다음 문구 표시
     * 진행 버튼 눌렀을때 강제로 다음으로 넘어가게끔해줌
	 * ----------------------------------------------*/
    public void onClick(GameObject go)
    {
        if(_isFinish())
        {
            return;
        }

        // Bg forces the current step toward its next message; Menu opens the same skip window as
        // the SELECT key.
        switch(go.name)
        {
            case "Bg":
                steps[stepIdx].updateNext();
                break;
            case "Menu":
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");

                // 튜토리얼 스킵 윈도우 띄움
                Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_TutorialSkip", null, _onWindowClick);
                break;
        }
    }
}

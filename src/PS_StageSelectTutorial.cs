/*
 * Runs the stage-select tutorial: walks E_STEP in declaration order, keeps a pooled character
 * posed for each step and opens a skip window on request. init hooks guide.onEndStep to
 * changeNextStep, sets up the footer canvas and spawns the character; the owner then calls update
 * each frame, whose first call starts GUIDE_STAGE_INFO and whose later calls forward to the guide.
 * Each end of a guide step increments step and applies the pose stored at that index in
 * charaPoses. Reaching GOTO_PUZZLE records the last played stage and switches to the puzzle scene,
 * and endScene returns the character to the pool.
 */
using UnityEngine;

using Unity.VisualScripting;

/* ----------------------------------------------------------------------- 
 * [PS_PuzzleTutorial / 튜토리얼]
 * -----------------------------------------------------------------------*/
public class PS_StageSelectTutorial : MonoBehaviour
{
    /// <summary>
    /// Order matters: changeNextStep advances by adding 1 and charaPoses is indexed by the enum
    /// value, so reordering entries changes both the sequence and which pose each step uses.
    /// </summary>
    public enum E_STEP
    {
        NONE,
        GUIDE_STAGE_INFO,       // 스테이지 정보
        GUIDE_COSTUME,          // 코스튬 설명
        GUIDE_PAGE_CLEAR,       // 페이지 클리어
        GUIDE_CHARA_TAB,        // 캐릭터 탭
        GUIDE_MISSION_LIST,     // 봐봐
        GUIDE_MISSION_COUNTER,  // 뽕뽕뽀로롱
        GUIDE_GOTO_PUZZLE,      // 간다간다
        GOTO_PUZZLE,            // 퍼즐 씬으로
    }

    // --------------------------------------------------------------------
    [SerializeField] private PS_StageSelectGuide guide;
    [SerializeField] private Transform charaPos;
    [SerializeField] private PS_BtnGuideController btnGuideController;
    /// <summary>
    /// One pose per E_STEP value, indexed by (int)step, so it needs an entry for every value up to
    /// GOTO_PUZZLE.
    /// </summary>
    [SerializeField] [EnumIndex(typeof(E_STEP))] private PS_TutorialCharaArrangement[] charaPoses;
    [SerializeField] private float txtWaitTime = 1.0f;
    [SerializeField] private float txtSpeed = 1.0f;
    [SerializeField] private float waitNextTime = 0.5f;

    // --------------------------------------------------------------------
    private StageSelect scene;
    private PS_StageSelectChara chara;
    private E_STEP step;

    // --------------------------------------------------------------------
    // Custom Method
    // --------------------------------------------------------------------
    private void _setupFooter()
    {
        // A nested Canvas with override sorting lifts the footer to the Common_Canvas sorting
        // layer, and it needs its own GraphicRaycaster for its buttons to receive pointer events.
        Canvas canvas = transform.Find("TutorialGuide/Canvas/Footer").gameObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "Common_Canvas";
        canvas.AddComponent<UnityEngine.UI.GraphicRaycaster>();
        btnGuideController.init();
        btnGuideController.IsPlayAnim = true;
    }

    private void changeNextStep()
    {
        // Called through guide.onEndStep; for example, leaving GUIDE_CHARA_TAB moves to
        // GUIDE_MISSION_LIST.
        step += 1;

        guide.changeNextStep(step);

        // 캐릭터 위치 및 방향 설정
        PS_TutorialCharaArrangement arrange = charaPoses[(int)step];
        charaPos.localPosition = arrange.pos;
        chara.changeDir(arrange.isLeft);
        // The animation changes only when the pose asks for it; position and facing always change.
        if(arrange.IsPlayAnim)
        {
            chara.changeAnim(arrange.CharaAnimType);
        }

        // Final step: hide the guide, record the stage to start and leave for the puzzle scene.
        if (step == E_STEP.GOTO_PUZZLE)
        {
            guide.hideGuideUI();

            Singleton<GameData>.Instance.CommonData.setLastPlay("Q0_001");

            scene.changeScene(Conf_Game.E_SCENE.PUZZLE);
        }
    }

    private void _generateChara()
    {
        string charaKey = GameDef.getCharaPrefabKey(GameDef.E_CHARA.MIKU);
        // The prefab comes from the addressables manager and the instance from the object pool, so
        // _releaseChara undoes the changes made here before the object goes back.
        GameObject charaPref = SingletonMono<GS_AddressablesMng>.Instance.getData(charaKey) as GameObject;
        GameObject charaGo = SingletonMono<GS_ObjectPool>.Instance.getGameObject(charaPref);
        // Passing false keeps local values, so the instance sits at charaPos.
        charaGo.transform.SetParent(charaPos, false);
        chara = charaGo.AddComponent<PS_StageSelectChara>();
        chara.init(GameDef.E_CHARA.MIKU);
        chara.transform.localScale = Vector3.one * 0.6f;
        // step is still NONE here, so the first entry of charaPoses places the character.
        charaPos.localPosition = charaPoses[(int)step].pos;
        chara.changeDir(charaPoses[(int)step].isLeft);

        // Moves the whole hierarchy to layer 5; _releaseChara resets it to 0.
        charaGo.SetLayerRecursively(5);
    }

    private void _releaseChara()
    {
        chara.release();
        GameObject charaGo = chara.gameObject;
        charaGo.SetLayerRecursively(0);
        // Removes the component added in _generateChara so the pooled object does not gather
        // another one on each use.
        Destroy(chara);
        SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(charaGo);
    }
    /* ----------------------------------------
	 * 윈도우 버튼 클릭
	 * ----------------------------------------*/
    private void _onWindowClick(GameObject go, int eType)
    {
        if (go.name == "Win_TutorialSkip")
        {
            // 예지만
            if (eType == (int)GS_WindowMng.E_BTN_TYPE.L)
            {
                // L confirms: marks the tutorial finished and goes to the main menu.
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
                // 튜토리얼 진행 체크
                Singleton<GameData>.Instance.IsFinishMainMenuTutorial = true;
                scene.changeScene(Conf_Game.E_SCENE.MAIN_MENU);
            }
            else
            {
                // Cancel resumes the character, guide and scene paused by the SELECT key in
                // update.
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel");
                chara.unpause();
                guide.unpause();
                scene.unpause();
            }

            // Closes the window for either answer.
            Singleton<GS_WindowMng>.Instance.closeWindow(0);
        }
    }
    // ---------------------------------------------- 
	// Public Method
	// ----------------------------------------------*/
    public void init(StageSelect scene)
    {
        this.scene = scene;
        step = E_STEP.NONE;

        guide.init(txtWaitTime, txtSpeed, waitNextTime);
        // Ties the guide's step end to changeNextStep; the guide invokes the event directly, so it
        // must be attached before messages finish.
        guide.onEndStep += changeNextStep;

        _setupFooter();

        _generateChara();
    }

    public void update()
    {
        btnGuideController.update();
        // 튜토리얼 스킵버튼
        if (GameInput.getKeyDown(GS_Input.E_KEY.SELECT, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");

            // 캐릭터 일시정지
            chara.pause();
            // 튜토리얼 텍스트 일시정지
            guide.pause();
            // 메인 UI 일시정지
            scene.pause();

            // 튜토리얼 스킵 윈도우 띄움

            Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_TutorialSkip", null, _onWindowClick);
        }

        // The first update starts the tutorial directly at GUIDE_STAGE_INFO rather than through
        // changeNextStep, so only its animation is taken from charaPoses, without the IsPlayAnim
        // check or a position change.
        if(step == E_STEP.NONE)
        {
            step = E_STEP.GUIDE_STAGE_INFO;
            guide.changeNextStep(step);
            PS_CharaAnim.E_CHARA_ANIM anim = charaPoses[(int)step].CharaAnimType;
            chara.changeAnim(anim);
        }
        else
        {
            guide.update();
        }
    }

    public void changeScene()
    {
        // Plays LETS_GO; the character is released later in endScene.
        chara.changeAnim(PS_CharaAnim.E_CHARA_ANIM.LETS_GO);
    }

    public void endScene()
    {
        _releaseChara();
    }

    public void onClick(GameObject go)
    {
        // Bg pushes the guide to its next message; Skip opens the same window as the SELECT key.
        switch(go.name)
        {
            case "Bg":
                guide.updateNext();
                break;
            case "Skip":
                Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");

                // 튜토리얼 스킵 윈도우 띄움

                Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_TutorialSkip", null, _onWindowClick);
                break;
        }
    }
}

/*
 * Runs the stage-select scene as a per-frame phase machine. Awake restores the last played
 * character from save data, Start builds the tabs, the stage lists and either the 3D character or
 * the tutorial overlay, and Update dispatches on ePhase through SETUP, FADE_IN, PLAY or
 * PLAY_TUTORIAL, optionally WAIT_ANIM, then FADE_OUT and NONE. While a window manager window is
 * open, that window is updated instead of any phase. isTutorial decides once which of chara or
 * tutorial is created, and every later step branches on it. Tab changes from keys, buttons and tab
 * icons all run the same hide, switch, show and refresh sequence.
 */
using UnityEngine;

public class StageSelect : SceneBase
{
	private enum E_PHASE
	{
		NONE = 0,
		SETUP = 1,
		FADE_IN = 2,
		PLAY = 3,
		PLAY_TUTORIAL = 4,
		WAIT_ANIM = 5,
		FADE_OUT = 6,
		MAX = 7
	}
	/// <summary>
	/// Holds the first stage found in READY_MSG state by _checkCharaClearMsg, so that
	/// _onWindowClick knows which stage to mark ALL_CLEAR; it stays NONE until then.
	/// </summary>
	public GameDef.E_STAGE CharaClearStage { get; private set; }

	public bool IsPlayPhase => ePhase == E_PHASE.PLAY;

	[SerializeField]
	private PS_StageTabController tab;

	[SerializeField]
	private PS_StageClearCounter missionCounter;

	[SerializeField]
	private PS_StageListBg listBg;

	[SerializeField]
	private PS_StageListBg idBg;

	[SerializeField]
	private PS_StageInfo stageInfo;

	[SerializeField]
	private PS_IconCostume costumeIcon;

	[SerializeField]
	private PS_CharaClearIllustIcon pageIllust;

	[SerializeField]
	private PS_PageNum pageNum;

	[SerializeField]
	private PS_PageArrow pageArrow;

	[SerializeField]
	private PS_AssistToggle assistToggle;

	[SerializeField]
	private Transform charaPos;

	[SerializeField]
	private PS_StageList[] stageLists;

	/// <summary>
	/// Seconds spent in WAIT_ANIM; the serialized value itself is counted down and is not restored.
	/// </summary>
	[SerializeField]
	private float waitAnimTime;

	[SerializeField]
	private PS_BtnGuideController btnGuideController;

	[SerializeField]
	private ImageScroller[] scrollBg;

	/// <summary>
	/// Created only outside the tutorial, so it stays null in tutorial mode; pause and unpause test
	/// for null, while other users guard with isTutorial instead.
	/// </summary>
	private PS_StageSelectChara chara;

	/// <summary>
	/// Index shared by stageLists and tab, kept in 0..stageLists.Length-1 by the wrap logic in the
	/// page methods.
	/// </summary>
	private int currentTabIdx;

	private string bgmKey;

	[SerializeField]
	private GameObject prefTutorial;

	[SerializeField]
	private GameObject[] goTutorialOff;

	/// <summary>
	/// Created only when isTutorial is true.
	/// </summary>
	private PS_StageSelectTutorial tutorial;

	private bool isTutorial;

	private E_PHASE ePhase;

	/// <summary>
	/// Defaults to PUZZLE; changeScene overwrites it and _updateFadeOut loads it.
	/// </summary>
	private Conf_Game.E_SCENE eNextScene;

	private void Awake()
	{
		setup();
		setBgCanvas();
		setUiCanvas();
		ePhase = E_PHASE.SETUP;
		eNextScene = Conf_Game.E_SCENE.PUZZLE;
		bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.STAGE_SELECT);
		CharaClearStage = GameDef.E_STAGE.NONE;
		isTutorial = !Singleton<GameData>.Instance.CommonData.isEndTutorial();
		currentTabIdx = 0;
		// Uses the text before the first underscore of the last played id: "Q3_05" gives "Q3",
		// which maps to LEN; any prefix not listed falls back to MIKU.
		string text = Singleton<GameData>.Instance.CommonData.getLastPlay().Split('_')[0];
		GameDef.E_STAGE lastSelectedStageCharaType = text switch
		{
			"Q1" => GameDef.E_STAGE.MIKU,
			"Q2" => GameDef.E_STAGE.RIN,
			"Q3" => GameDef.E_STAGE.LEN,
			"Q4" => GameDef.E_STAGE.LUKA,
			"Q5" => GameDef.E_STAGE.MEIKO,
			"Q6" => GameDef.E_STAGE.KAITO,
			_ => GameDef.E_STAGE.MIKU,
		};

		Singleton<GameData>.Instance.LastSelectedStageCharaType = lastSelectedStageCharaType;
	}

	private void Start()
	{
		Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey);
		GameDef.E_STAGE lastSelectedStageCharaType = Singleton<GameData>.Instance.LastSelectedStageCharaType;
		// Tab order must match stageLists, the tab control and the tab icon names in onClick; for
		// example LEN gives index 2.
		currentTabIdx = lastSelectedStageCharaType switch
		{
			GameDef.E_STAGE.MIKU => 0,
			GameDef.E_STAGE.RIN => 1,
			GameDef.E_STAGE.LEN => 2,
			GameDef.E_STAGE.LUKA => 3,
			GameDef.E_STAGE.MEIKO => 4,
			GameDef.E_STAGE.KAITO => 5,
			_ => 0,
		};

		tab.init(currentTabIdx);
		btnGuideController.init();
		_generateChara();
		// Every list receives the same shared info, costume, illustration, page number and arrow
		// widgets.
		for (int i = 0; i < stageLists.Length; i++)
		{
			stageLists[i].init(this, stageInfo, costumeIcon, pageIllust, pageNum, pageArrow);
		}
		if (isTutorial)
		{
			_generateTutorial();
			for (int j = 0; j < goTutorialOff.Length; j++)
			{
				goTutorialOff[j].SetActive(value: false);
			}
		}
		// Initialised after btnGuideController.init, because it receives that controller.
		assistToggle.init(btnGuideController);
	}

	private void Update()
	{
		// An open window consumes the whole frame, so no phase advances until it closes.
		if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
		{
			Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
			return;
		}
		switch (ePhase)
		{
		case E_PHASE.SETUP:
			_updateSetup();
			break;
		case E_PHASE.FADE_IN:
			_updateFadeIn();
			break;
		case E_PHASE.PLAY:
			_updatePlay();
			break;
		case E_PHASE.PLAY_TUTORIAL:
			_updatePlayTutorial();
			break;
		case E_PHASE.WAIT_ANIM:
			_updateWaitAnim();
			break;
		case E_PHASE.FADE_OUT:
			_updateFadeOut();
			break;
		}
	}

	/// <summary>
	/// Runs for a single frame: it shows the current list, sets both backgrounds and the counter,
	/// starts the fade-in, then moves on.
	/// </summary>
	private void _updateSetup()
	{
		stageLists[currentTabIdx].show();
		GameDef.E_STAGE lastSelectedStageCharaType = Singleton<GameData>.Instance.LastSelectedStageCharaType;
		listBg.setBg(lastSelectedStageCharaType);
		idBg.setBg(lastSelectedStageCharaType);
		_checkMissionCounter();
		SingletonMono<GS_FadeMng>.Instance.startFadeIn();
		ePhase = E_PHASE.FADE_IN;
	}

	private void _updateFadeIn()
	{
		if (SingletonMono<GS_FadeMng>.Instance.isFade())
		{
			return;
		}
		// The tutorial skips the clear-message check and the character start; both branches still
		// start the BGM and the list background animation.
		if (isTutorial)
		{
			ePhase = E_PHASE.PLAY_TUTORIAL;
		}
		else
		{
			btnGuideController.IsPlayAnim = true;
			_checkCharaClearMsg();
			chara.startScene();
			ePhase = E_PHASE.PLAY;
		}
		Singleton<GS_AudioMng>.Instance.playBGM(bgmKey);
		listBg.startSceneAnim();
	}

	private void _updatePlay()
	{
		// Order matters: the guide, then the menu, which may call changeScene and move ePhase, and
		// the character update still runs in that same frame.
		if (IsPlayPhase)
		{
			btnGuideController.update();
			_updateStageMenu();
			chara.update();
		}
	}

	private void _updatePlayTutorial()
	{
		tutorial.update();
	}

	private void _updateWaitAnim()
	{
		// For example, with 1.5 seconds at 60 fps, about 90 frames pass before the BGM stops and
		// the fade-out begins.
		waitAnimTime -= Time.deltaTime;
		if (!(waitAnimTime <= 0f))
		{
			return;
		}
		Singleton<GS_AudioMng>.Instance.stopBGM();
		ePhase = E_PHASE.FADE_OUT;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
	}

	private void _updateFadeOut()
	{
		if (SingletonMono<GS_FadeMng>.Instance.isFade())
		{
			return;
		}
		// Releases whichever of tutorial or chara was created, unloads the BGM loaded in Start,
		// and sets NONE so that Update does nothing more after the scene change.
		if (isTutorial)
		{
			tutorial.endScene();
		}
		else
		{
			_releaseChara();
		}
		Singleton<GS_AudioMng>.Instance.unloadAudioClip(bgmKey);
		Singleton<GameMain>.Instance.changeScene(eNextScene);
		ePhase = E_PHASE.NONE;
	}

	/// <summary>
	/// Takes a pooled instance of the selected character's addressable prefab, parents it under
	/// charaPos keeping local values, adds the controller at runtime, scales it by 60 and moves it
	/// to layer 5; _releaseChara undoes the layer and the component.
	/// </summary>
	private void _generateChara()
	{
		if (!isTutorial)
		{
			GameDef.E_CHARA selectCharacter = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
			string charaPrefabKey = GameDef.getCharaPrefabKey(selectCharacter);
			GameObject goPrefab = SingletonMono<GS_AddressablesMng>.Instance.getData(charaPrefabKey) as GameObject;
			GameObject goChara = SingletonMono<GS_ObjectPool>.Instance.getGameObject(goPrefab);
			goChara.transform.SetParent(charaPos, worldPositionStays: false);
			chara = goChara.AddComponent<PS_StageSelectChara>();
			chara.init(selectCharacter);
			chara.transform.localScale = Vector3.one * 60f;
			goChara.SetLayerRecursively(5);
		}
	}

	private void _generateTutorial()
	{
		// Instantiated under this object, then reparented to the UI canvas with its local
		// transform kept.
		tutorial = Object.Instantiate(prefTutorial, base.transform).GetComponent<PS_StageSelectTutorial>();
		tutorial.transform.SetParent(goCanvasUI.transform, worldPositionStays: false);
		tutorial.init(this);
	}

	private void _updateStageMenu()
	{
		// Checked again because btnGuideController.update runs after the check in Update within
		// the same frame.
		if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
		{
			Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
			return;
		}
		btnGuideController.IsPlayAnim = true;
		stageLists[currentTabIdx].update();
		assistToggle.update();
		GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
		// Only one action runs per frame, with cancel ahead of L2 and L2 ahead of R2.
		if (GameInput.getCancelKey())
		{
			_backMainMenu();
		}
		else if (GameInput.getKeyDown(GS_Input.E_KEY.L2, inputType))
		{
			_pageBack();
		}
		else if (GameInput.getKeyDown(GS_Input.E_KEY.R2, inputType))
		{
			_pageNext();
		}
	}

	private void _checkCharaClearMsg()
	{
		// Stops at the first stage in READY_MSG, so at most one message window and one achievement
		// are handled per entry; any others remain for a later visit.
		for (GameDef.E_STAGE eStage = GameDef.E_STAGE.MIKU; eStage < GameDef.E_STAGE.MAX; eStage++)
		{
			if (Singleton<GameData>.Instance.CommonData.getCharaClearState(eStage) != CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG)
			{
				continue;
			}
			CharaClearStage = eStage;
			btnGuideController.IsPlayAnim = false;
			// Freezes the tab, the scrolling backgrounds and the character while the window is
			// open; _onWindowClick undoes this.
			pause();
			Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_CharaClearMsg", null, _onWindowClick);
			switch (eStage)
			{
			case GameDef.E_STAGE.MIKU:
				Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.MIKU_FAN);
				break;
			case GameDef.E_STAGE.RIN:
				Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.RIN_FAN);
				break;
			case GameDef.E_STAGE.LEN:
				Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.LEN_FAN);
				break;
			case GameDef.E_STAGE.LUKA:
				Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.LUKA_FAN);
				break;
			case GameDef.E_STAGE.MEIKO:
				Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.MEIKO_FAN);
				break;
			case GameDef.E_STAGE.KAITO:
				Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.KAITO_FAN);
				break;
			}
			break;
		}
	}

	private void _onWindowClick(GameObject go, int eType)
	{
		// Reacts only to button C of this window. Setting ALL_CLEAR and saving means the READY_MSG
		// check no longer matches that stage.
		if (go.name == "Win_CharaClearMsg" && (int)GS_WindowMng.E_BTN_TYPE.C == eType)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
			Singleton<GameData>.Instance.CommonData.setCharaClearState(CharaClearStage, CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR);
			Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_COMMON);
			btnGuideController.IsPlayAnim = true;
			unpause();
			Singleton<GS_WindowMng>.Instance.closeWindow();
		}
	}

	private void _backMainMenu()
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
		resetAnimTimer();
		// The stored id is what Awake splits on the next visit to choose the starting tab.
		string text = stageLists[currentTabIdx].getSelectStageId();
		Singleton<GameData>.Instance.CommonData.setLastPlay(text);
		Singleton<GameData>.Instance.LastSelectedStageCharaType = GameDef.E_STAGE.NONE;
		changeScene(Conf_Game.E_SCENE.MAIN_MENU);
	}

	private void _pageNext()
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
		stageLists[currentTabIdx].hide();
		currentTabIdx++;
		// Wraps forward: with six lists, index 5 becomes 6, which is reset to 0.
		if (currentTabIdx == stageLists.Length)
		{
			currentTabIdx = 0;
		}
		tab.changeTab(currentTabIdx);
		stageLists[currentTabIdx].show();
		// Read after show(), so both backgrounds use whatever value GameData holds at that moment.
		GameDef.E_STAGE lastSelectedStageCharaType = Singleton<GameData>.Instance.LastSelectedStageCharaType;
		listBg.setBg(lastSelectedStageCharaType);
		idBg.setBg(lastSelectedStageCharaType);
		_checkMissionCounter();
		resetAnimTimer();
	}

	private void _pageBack()
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
		stageLists[currentTabIdx].hide();
		currentTabIdx--;
		// Wraps backward: index 0 becomes -1, which is reset to the last list.
		if (currentTabIdx == -1)
		{
			currentTabIdx = stageLists.Length - 1;
		}
		tab.changeTab(currentTabIdx);
		stageLists[currentTabIdx].show();
		GameDef.E_STAGE lastSelectedStageCharaType = Singleton<GameData>.Instance.LastSelectedStageCharaType;
		listBg.setBg(lastSelectedStageCharaType);
		idBg.setBg(lastSelectedStageCharaType);
		_checkMissionCounter();
		resetAnimTimer();
	}

	private void _setPage(int nTabIdx)
	{
		// Clicking the tab that is already shown does nothing, not even the sound.
		if (currentTabIdx != nTabIdx)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
			stageLists[currentTabIdx].hide();
			currentTabIdx = nTabIdx;
			tab.changeTab(currentTabIdx);
			stageLists[currentTabIdx].show();
			GameDef.E_STAGE lastSelectedStageCharaType = Singleton<GameData>.Instance.LastSelectedStageCharaType;
			listBg.setBg(lastSelectedStageCharaType);
			idBg.setBg(lastSelectedStageCharaType);
			_checkMissionCounter();
			resetAnimTimer();
		}
	}

	private void _checkMissionCounter()
	{
		missionCounter.setStageClearCount();
	}

	private void _releaseChara()
	{
		// The component is destroyed and the layer reset before the object goes back to the pool,
		// so a reused instance carries neither.
		chara.release();
		GameObject goChara = chara.gameObject;
		goChara.SetLayerRecursively(0);
		Object.Destroy(chara);
		SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(goChara);
	}

	public void pause()
	{
		tab.pause();
		for (int i = 0; i < scrollBg.Length; i++)
		{
			scrollBg[i].IsPause = true;
		}
		// chara is null in tutorial mode.
		if (chara != null)
		{
			chara.pause();
		}
	}

	public void unpause()
	{
		tab.unpause();
		for (int i = 0; i < scrollBg.Length; i++)
		{
			scrollBg[i].IsPause = false;
		}
		if (chara != null)
		{
			chara.unpause();
		}
	}

	public void resetAnimTimer()
	{
		// Only the character has a timer; in tutorial mode chara was never created.
		if (!isTutorial)
		{
			chara.resetTimer();
		}
	}

	public void changeScene(Conf_Game.E_SCENE nextScene)
	{
		eNextScene = nextScene;
		btnGuideController.IsPlayAnim = false;
		// PUZZLE waits in WAIT_ANIM so the character or tutorial can play its transition for
		// waitAnimTime; any other scene stops the BGM and fades out at once.
		if (nextScene == Conf_Game.E_SCENE.PUZZLE)
		{
			ePhase = E_PHASE.WAIT_ANIM;
			if (isTutorial)
			{
				tutorial.changeScene();
			}
			else
			{
				chara.changeScene();
			}
		}
		else
		{
			Singleton<GS_AudioMng>.Instance.stopBGM();
			ePhase = E_PHASE.FADE_OUT;
			SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);
		}
	}

	public void onClick(GameObject go)
	{
		// Routes UI clicks by GameObject name. Tab icons use the same indices as Start, the arrows
		// go to the current list, and Btn_L2 and Btn_R2 match the L2 and R2 keys.
		switch (go.name)
		{
		case "TabIcon_Miku":
			_setPage(0);
			break;
		case "TabIcon_Rin":
			_setPage(1);
			break;
		case "TabIcon_Len":
			_setPage(2);
			break;
		case "TabIcon_Luka":
			_setPage(3);
			break;
		case "TabIcon_Meiko":
			_setPage(4);
			break;
		case "TabIcon_Kaito":
			_setPage(5);
			break;
		case "Arrow_L":
		case "Arrow_R":
			stageLists[currentTabIdx].onClick(go);
			break;
		case "Skip":
			tutorial.onClick(go);
			break;
		case "Back":
			_backMainMenu();
			break;
		case "Decision":
			stageLists[currentTabIdx].decision();
			break;
		case "Btn_L2":
			_pageBack();
			break;
		case "Btn_R2":
			_pageNext();
			break;
		}
	}
}

/*
 * Runs the special-stage select scene as a phase machine that Update advances once per frame, in
 * the order SETUP, FADE_IN, PLAY, then optionally WAIT_ANIM, then FADE_OUT and finally NONE. One
 * stage tab is shown at a time, picked by CurrentTab, and the two backgrounds and the tab
 * controller are kept in step with that index. Key input and button clicks both lead to the same
 * tab-change, back and scene-change methods. A character object comes from the object pool in
 * Start and goes back to it during the final fade-out. A queue makes icon-setting coroutines run
 * one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameDef;

public class StageSelectSp : SceneBase
{
	/// <summary>
	/// Phases of the scene, checked once per frame by Update.
	/// </summary>
	private enum E_PHASE
	{
		NONE = 0,
		SETUP = 1,
		FADE_IN = 2,
		PLAY = 3,
		WAIT_ANIM = 4,
		FADE_OUT = 5,
		MAX = 6
	}

	[SerializeField]
	private PS_StageListSp[] stageTabs;

	[SerializeField]
	private PS_StageTabController tabController;

	[SerializeField]
	private PS_StageClearCounter missionCounter;

	[SerializeField]
	private PS_StageListBg bg;

	[SerializeField]
	private PS_StageListBg idBg;

	[SerializeField]
	private PS_AssistToggle assistToggle;

	[SerializeField]
	private Transform charaPos;

	/// <summary>
	/// Seconds left before fade-out starts in WAIT_ANIM. The field itself is counted down, so it is
	/// not kept as a fixed setting.
	/// </summary>
	[SerializeField]
	private float waitAnimTime;

	[SerializeField]
	private PS_BtnGuideController btnGuideController;

	[SerializeField]
	private ImageScroller[] scrollBg;

	private PS_StageSelectChara chara;

	/// <summary>
	/// Icon coroutines waiting to run. The head of the queue is the coroutine that is currently
	/// running.
	/// </summary>
	private Queue<System.Func<System.Collections.IEnumerator>> setIconCoroutineQueue;

	public int CurrentTab { get; private set; }

	public bool IsPlayPhase => ePhase == E_PHASE.PLAY;

	private string bgmKey { get; set; }

	private E_PHASE ePhase { get; set; }

	private Conf_Game.E_SCENE eNextScene { get; set; }

	/// <summary>
	/// The starting tab comes from save data, so the scene reopens on the tab that was last played.
	/// The default next scene is the puzzle.
	/// </summary>
	private void Awake()
	{
		setup();
		setBgCanvas();
		setUiCanvas();
		ePhase = E_PHASE.SETUP;
		eNextScene = Conf_Game.E_SCENE.PUZZLE;
		bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.STAGE_SELECT_SP);
		CurrentTab = Singleton<GameData>.Instance.CommonData.getLastPlayTabSp();
		setIconCoroutineQueue = new Queue<System.Func<System.Collections.IEnumerator>>();
	}

	/// <summary>
	/// The character is created before the tabs are initialised. resetAnimTimer dereferences chara
	/// without a null check, so the character must exist before any tab change can happen.
	/// </summary>
	private void Start()
	{
		Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);
		Singleton<GameData>.Instance.LastSelectedStageCharaType = E_STAGE.SP;
		_generateChara();
		for (int i = 0; i < stageTabs.Length; i++)
		{
			stageTabs[i].init(this);
		}
		missionCounter.setSpStageClearCount();
		assistToggle.init(btnGuideController);
		btnGuideController.init();
	}

	private void Update()
	{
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
		case E_PHASE.WAIT_ANIM:
			_updateWaitAnim();
			break;
		case E_PHASE.FADE_OUT:
			_updateFadeOut();
			break;
		}
	}

	/// <summary>
	/// Runs for a single frame. It shows the saved tab, sets both backgrounds to
	/// (E_STAGE)(CurrentTab + 1), for example tab 0 gives stage value 1, and starts the fade-in.
	/// </summary>
	private void _updateSetup()
	{
		stageTabs[CurrentTab].show();
		bg.setBg((E_STAGE)(CurrentTab + 1));
		idBg.setBg((E_STAGE)(CurrentTab + 1));
		tabController.init(CurrentTab, true);
		SingletonMono<GS_FadeMng>.Instance.startFadeIn();
		ePhase = E_PHASE.FADE_IN;
	}

	private void _updateFadeIn()
	{
		// Waits until the fade has finished. Music, the character animation and the pending
		// all-clear message all start only after that.
		if (!SingletonMono<GS_FadeMng>.Instance.isFade())
		{
			Singleton<GS_AudioMng>.Instance.playBGM(bgmKey);
			chara.startScene();
			btnGuideController.IsPlayAnim = true;
			// When the save data says the all-clear message is due, the scene is paused and the
			// message window opens. The phase still moves to PLAY, so _updatePlay drives the
			// window from then on.
			if (Singleton<GameData>.Instance.CommonData.getSpAllClearState() == CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG)
			{
				btnGuideController.IsPlayAnim = false;
				pause();
				Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_SpAllClearMsg", null, _onWindowClick);
			}
			ePhase = E_PHASE.PLAY;
		}
	}

	private void _updatePlay()
	{
		btnGuideController.update();
		// While a window is drawn it gets the update, and tab input, the tab and the assist toggle
		// are skipped. The button guide and the character still update every frame.
		if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
		{
			Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
		}
		else
		{
			_updateStageMenu();
			stageTabs[CurrentTab].update();
			assistToggle.update();
		}
		chara.update();
	}

	private void _updateWaitAnim()
	{
		// With waitAnimTime at 1.5, the countdown lasts about 90 frames at 60 fps. The BGM then
		// stops with a 1 second fade and the screen fades out.
		waitAnimTime -= Time.deltaTime;
		if (waitAnimTime <= 0f)
		{
			Singleton<GS_AudioMng>.Instance.stopBGM(1f);
			ePhase = E_PHASE.FADE_OUT;
			SingletonMono<GS_FadeMng>.Instance.startFadeOut();
		}
	}

	private void _updateFadeOut()
	{
		// Nothing is released until the fade-out has fully covered the screen. The phase then
		// becomes NONE, so Update stops acting on this scene.
		if (SingletonMono<GS_FadeMng>.Instance.isFade())
		{
			return;
		}
		for (int i = 0; i < stageTabs.Length; i++)
		{
			stageTabs[i].release();
		}
		_releaseChara();
		Singleton<GS_AudioMng>.Instance.unloadAudioClip(bgmKey);
		Singleton<GameMain>.Instance.changeScene(eNextScene);
		ePhase = E_PHASE.NONE;
	}

	private void _updateStageMenu()
	{
		btnGuideController.IsPlayAnim = true;
		GS_Input.E_TYPE type = GameInput.getInputType();
		// Cancel is checked first, and only one action is taken per frame.
		if (GameInput.getCancelKey())
		{
			_backMainMenu();
		}
		else if (GameInput.getKeyDown(GS_Input.E_KEY.L2, type))
		{
			_changePrevTab();
		}
		else if (GameInput.getKeyDown(GS_Input.E_KEY.R2, type))
		{
			_changeNextTab();
		}
	}

	private void _onWindowClick(GameObject go, int eType)
	{
		// Reacts only to button C on the all-clear window. Setting the state to ALL_CLEAR and
		// saving it means the READY_MSG check in _updateFadeIn no longer matches on later visits.
		if (go.name == "Win_SpAllClearMsg" && (int)GS_WindowMng.E_BTN_TYPE.C == eType)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
			Singleton<GameData>.Instance.CommonData.setSpAllClearState(CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR);
			Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_COMMON);
			btnGuideController.IsPlayAnim = true;
			unpause();
			Singleton<GS_WindowMng>.Instance.closeWindow();
		}
	}

	private void _generateChara()
	{
		E_CHARA eChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
		string charaPrefabKey = GameDef.getCharaPrefabKey(eChara);
		// The prefab is read from the loaded addressable data and the instance is taken from the
		// pool. SetParent with false keeps the prefab's local transform relative to charaPos.
		GameObject goPrefab = SingletonMono<GS_AddressablesMng>.Instance.getData(charaPrefabKey) as GameObject;
		GameObject goChara = SingletonMono<GS_ObjectPool>.Instance.getGameObject(goPrefab);
		goChara.transform.SetParent(charaPos, false);
		// The component is added on every entry and destroyed in _releaseChara, so the pooled
		// object does not pick up extra copies.
		chara = goChara.AddComponent<PS_StageSelectChara>();
		chara.init(eChara);
		chara.transform.localScale = Vector3.one * 60f;
		// The object is put on layer 5 for this scene. _releaseChara sets it back to layer 0
		// before pooling.
		goChara.SetLayerRecursively(5);
	}

	private void _backMainMenu()
	{
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel");
		Singleton<GS_AudioMng>.Instance.stopBGM();
		resetAnimTimer();
		// Saves the current tab and the selected stage ID so the next visit can restore them. The
		// phase then goes to WAIT_ANIM, so the exit waits for the countdown.
		string selectStageId = stageTabs[CurrentTab].getSelectStageId();
		Singleton<GameData>.Instance.CommonData.setLastPlaySpData(CurrentTab, selectStageId);
		eNextScene = Conf_Game.E_SCENE.MAIN_MENU;
		ePhase = E_PHASE.WAIT_ANIM;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut();
	}

	private void _changeNextTab()
	{
		// Tabs only change while the current tab's IsOpenList is true. The index wraps, so with 7
		// tabs, 6 becomes 0.
		if (stageTabs[CurrentTab].IsOpenList)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab");
			stageTabs[CurrentTab].hide();
			CurrentTab++;
			if (CurrentTab > stageTabs.Length - 1)
			{
				CurrentTab = 0;
			}
			stageTabs[CurrentTab].show();
			bg.setBg((E_STAGE)(CurrentTab + 1));
			idBg.setBg((E_STAGE)(CurrentTab + 1));
			tabController.changeTab(CurrentTab);
			resetAnimTimer();
		}
	}

	private void _changePrevTab()
	{
		// Wraps backwards, so 0 becomes stageTabs.Length - 1.
		if (stageTabs[CurrentTab].IsOpenList)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab");
			stageTabs[CurrentTab].hide();
			CurrentTab--;
			if (CurrentTab < 0)
			{
				CurrentTab = stageTabs.Length - 1;
			}
			stageTabs[CurrentTab].show();
			bg.setBg((E_STAGE)(CurrentTab + 1));
			idBg.setBg((E_STAGE)(CurrentTab + 1));
			tabController.changeTab(CurrentTab);
			resetAnimTimer();
		}
	}

	private void _setPage(int nTabIdx)
	{
		// Jumps straight to a tab index, as used by the tab icons. Picking the tab that is already
		// shown does nothing.
		if (CurrentTab != nTabIdx && stageTabs[CurrentTab].IsOpenList)
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab");
			stageTabs[CurrentTab].hide();
			CurrentTab = nTabIdx;
			if (CurrentTab < 0)
			{
				CurrentTab = stageTabs.Length - 1;
			}
			stageTabs[CurrentTab].show();
			bg.setBg((E_STAGE)(CurrentTab + 1));
			idBg.setBg((E_STAGE)(CurrentTab + 1));
			tabController.changeTab(CurrentTab);
			resetAnimTimer();
		}
	}

	private void _releaseChara()
	{
		// The component is destroyed before the object goes back to the pool, and the layer is
		// restored first.
		chara.release();
		GameObject goChara = chara.gameObject;
		goChara.SetLayerRecursively(0);
		UnityEngine.Object.Destroy(chara);
		SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(goChara);
	}

	/// <summary>
	/// Starts the coroutine right away only when the queue was empty. Otherwise it waits until
	/// dequeueSetIconCoroutine reaches it, so each coroutine must call that method when it finishes
	/// or the queue stalls.
	/// </summary>
	public void enqueueSetIconCoroutine(System.Func<System.Collections.IEnumerator> setIconCoroutine)
	{
		setIconCoroutineQueue.Enqueue(setIconCoroutine);
		if (setIconCoroutineQueue.Count == 1)
		{
			StartCoroutine(setIconCoroutine());
		}
	}

	/// <summary>
	/// Removes the finished coroutine from the head of the queue and starts the next waiting one,
	/// which stays at the head while it runs.
	/// </summary>
	public void dequeueSetIconCoroutine()
	{
		// Does nothing when the queue is empty.
		if (setIconCoroutineQueue.Count != 0)
		{
			setIconCoroutineQueue.Dequeue();
			if (setIconCoroutineQueue.Count != 0)
			{
				System.Func<System.Collections.IEnumerator> func = setIconCoroutineQueue.Peek();
				StartCoroutine(func());
			}
		}
	}

	public void pause()
	{
		tabController.pause();
		for (int i = 0; i < scrollBg.Length; i++)
		{
			scrollBg[i].IsPause = true;
		}
		// chara is checked for null because the character is only created in Start.
		if (chara != null)
		{
			chara.pause();
		}
	}

	public void unpause()
	{
		tabController.unpause();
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
		chara.resetTimer();
	}

	/// <summary>
	/// Going to the puzzle lets the character play its scene-change animation and then counts down
	/// through WAIT_ANIM. Any other scene stops the BGM and fades out at once.
	/// </summary>
	public void changeScene(Conf_Game.E_SCENE nextScene)
	{
		btnGuideController.IsPlayAnim = false;
		if (nextScene == Conf_Game.E_SCENE.PUZZLE)
		{
			chara.changeScene();
			eNextScene = nextScene;
			ePhase = E_PHASE.WAIT_ANIM;
		}
		else
		{
			Singleton<GS_AudioMng>.Instance.stopBGM();
			eNextScene = nextScene;
			ePhase = E_PHASE.FADE_OUT;
			SingletonMono<GS_FadeMng>.Instance.startFadeOut();
		}
	}

	public void onClick(GameObject go)
	{
		string text = go.name;
		// The tab icon names map to indices 0 to 6. The arrows go to the current tab, and the
		// on-screen L2/R2 buttons do the same as the keys.
		switch (text)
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
		case "TabIcon_Oher":
			_setPage(6);
			break;
		case "Arrow_L":
		case "Arrow_R":
			stageTabs[CurrentTab].onClick(go);
			break;
		case "Back":
			_backMainMenu();
			break;
		case "Decision":
			stageTabs[CurrentTab].decision();
			break;
		case "Btn_L2":
			_changePrevTab();
			break;
		case "Btn_R2":
			_changeNextTab();
			break;
		}
	}
}

/*
 * Runs the title scene. It plays an opening video chosen by language, then a looping title video,
 * and after that waits for a button press or click to fade out to the main menu. Update drives the
 * phases SETUP, FADE_IN, PLAY and FADE_OUT, and a separate video state gates input. The opening's
 * loop-point event moves the video state to LOGO_FADE, and execute moves it to LOOP, which is the
 * only state that accepts input. The assets loaded in Awake are released, by the same language
 * test, during the final fade-out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class Title : SceneBase, IGetChildEvent
{
	private enum E_PHASE
	{
		NONE = 0,
		SETUP = 1,
		FADE_IN = 2,
		PLAY = 3,
		FADE_OUT = 4,
		MAX = 5
	}

	/// <summary>
	/// Input is accepted only in LOOP.
	/// </summary>
	private enum E_VIDEO
	{
		START = 0,
		LOGO_FADE = 1,
		LOOP = 2
	}

	[SerializeField]
	private VideoPlayer playerStart;

	[SerializeField]
	private VideoPlayer playerLoop;

	[SerializeField]
	private GameObject goPushBtn;

	[SerializeField]
	private GameObject goQuit;

	private E_VIDEO videoState;

	private string bgmKey { get; set; }

	private E_PHASE ePhase { get; set; }

	private Conf_Game.E_SCENE eNextScene { get; set; }

	/// <summary>
	/// Pressing any one of these keys leaves the title.
	/// </summary>
	private static readonly GS_Input.E_KEY[] ANY_BUTTONS = new GS_Input.E_KEY[5]
	{
		GS_Input.E_KEY.A,
		GS_Input.E_KEY.B,
		GS_Input.E_KEY.X,
		GS_Input.E_KEY.Y,
		GS_Input.E_KEY.START
	};

	private void Awake()
	{
		setup();
		setBgCanvas();
		setUiCanvas();
		ePhase = E_PHASE.SETUP;
		eNextScene = Conf_Game.E_SCENE.MAIN_MENU;
		videoState = E_VIDEO.START;
		bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.TITLE);
		// A language index of 0 selects the JP clips and any other index selects EN.
		// _updateFadeOut releases the clips using the same test.
		if ((int)GameMaster.LANGUAGE_IDX == 0)
		{
			SingletonMono<GS_AddressablesMng>.Instance.load("Opening_JP");
			playerStart.clip = SingletonMono<GS_AddressablesMng>.Instance.getData("Opening_JP") as VideoClip;
			SingletonMono<GS_AddressablesMng>.Instance.load("Title_Loop_JP");
			playerLoop.clip = SingletonMono<GS_AddressablesMng>.Instance.getData("Title_Loop_JP") as VideoClip;
		}
		else
		{
			SingletonMono<GS_AddressablesMng>.Instance.load("Opening_EN");
			playerStart.clip = SingletonMono<GS_AddressablesMng>.Instance.getData("Opening_EN") as VideoClip;
			SingletonMono<GS_AddressablesMng>.Instance.load("Title_Loop_EN");
			playerLoop.clip = SingletonMono<GS_AddressablesMng>.Instance.getData("Title_Loop_EN") as VideoClip;
		}
		string charaPrefabKey = GameDef.getCharaPrefabKey(Singleton<GameData>.Instance.CommonData.getSelectCharacter());
		// Puts one instance of the selected character's prefab into the pool ahead of time.
		SingletonMono<GS_ObjectPool>.Instance.createPoolingObjects(1, charaPrefabKey);
		// The quit button is hidden on consumer platforms and on Steam Deck.
		if (GamePlatform.isConsumer() || GamePlatform.isSteamDeck())
		{
			goQuit.SetActive(value: false);
		}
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
		case E_PHASE.FADE_OUT:
			_updateFadeOut();
			break;
		}
	}

	private void _updateSetup()
	{
		Singleton<GS_SceneMng>.Instance.getPrevSceneName();
		_ = Conf_Game.SceneName[3];
		SingletonMono<GS_FadeMng>.Instance.startFadeIn();
		ePhase = E_PHASE.FADE_IN;
		goPushBtn.SetActive(value: false);
		GameDef.E_CHARA selectCharacter = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
		SingletonMono<GS_FadeMng>.Instance.setTransitionTex(selectCharacter);
		Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);
		// Releases both render textures before playback starts.
		playerLoop.targetTexture.Release();
		playerStart.targetTexture.Release();
		// When the opening reaches its end, it hands over to the loop video.
		playerStart.loopPointReached += (VideoPlayer x) =>
		{
			_endOpening();
		};
	}

	private void _updateFadeIn()
	{
		// Playback waits until the fade has finished and no addressable load is still in progress.
		if (!SingletonMono<GS_FadeMng>.Instance.isFade() && !SingletonMono<GS_AddressablesMng>.Instance.isLoading())
		{
			playerStart.Play();
			Singleton<GS_AudioMng>.Instance.playBGM(bgmKey, true, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 0.25f, true);
			ePhase = E_PHASE.PLAY;
		}
	}

	private void _updatePlay()
	{
		// An open window takes all updates and blocks title input.
		if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
		{
			Singleton<GS_WindowMng>.Instance.getCurrentWindow().update();
			return;
		}
		if (videoState == E_VIDEO.LOOP)
		{
			// A key press sets the player 1 light bar to the selected character, then fades out to
			// the default next scene, which is the main menu.
			if (_checkPushAnyButton())
			{
				GameInput.setLightBarColor(GS_Input.E_TYPE.NO1, Singleton<GameData>.Instance.CommonData.getSelectCharacter());
				Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
				Singleton<GS_AudioMng>.Instance.stopBGM();
				SingletonMono<GS_FadeMng>.Instance.hideFade();
				ePhase = E_PHASE.FADE_OUT;
				SingletonMono<GS_FadeMng>.Instance.startFadeOut();
			}
			// Escape opens the shutdown window, except on consumer platforms.
			if (GameInput.getKeyDown(GS_Input.E_KEY.ESC) && !GamePlatform.isConsumer())
			{
				Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
				Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_AppShutdown", null, null);
			}
		}
	}

	private void _updateFadeOut()
	{
		if (SingletonMono<GS_FadeMng>.Instance.isFade())
		{
			return;
		}
		Singleton<GS_AudioMng>.Instance.unloadAudioClip(bgmKey);
		if ((int)GameMaster.LANGUAGE_IDX == 0)
		{
			SingletonMono<GS_AddressablesMng>.Instance.release("Opening_JP");
			SingletonMono<GS_AddressablesMng>.Instance.release("Title_Loop_JP");
		}
		else
		{
			SingletonMono<GS_AddressablesMng>.Instance.release("Opening_EN");
			SingletonMono<GS_AddressablesMng>.Instance.release("Title_Loop_EN");
		}
		// The title videos have just been released, so unused assets are unloaded and garbage is
		// collected before the scene changes.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Singleton<GameMain>.Instance.changeScene(eNextScene);
		ePhase = E_PHASE.NONE;
	}

	private bool _checkPushAnyButton()
	{
		for (int i = 0; i < ANY_BUTTONS.Length; i++)
		{
			if (GameInput.getKeyDown(ANY_BUTTONS[i], GameInput.getInputType()))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stops the opening, shows the loop video's image and the push-button prompt, and starts the
	/// loop. Input stays blocked until execute sets LOOP.
	/// </summary>
	private void _endOpening()
	{
		playerStart.Stop();
		playerLoop.GetComponent<RawImage>().enabled = true;
		goPushBtn.SetActive(value: true);
		playerLoop.Play();
		videoState = E_VIDEO.LOGO_FADE;
	}

	public void execute(string eventName)
	{
		// Every event name switches the state to LOOP.
		videoState = E_VIDEO.LOOP;
	}

	/// <summary>
	/// Reloads the title scene itself after reloading the language font asset.
	/// </summary>
	public void reload()
	{
		Singleton<GS_AudioMng>.Instance.stopBGM();
		Singleton<GameData>.Instance.loadLanguageFontAsset();
		ePhase = E_PHASE.FADE_OUT;
		eNextScene = Conf_Game.E_SCENE.TITLE;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(1);
	}

	public void onClick(GameObject go)
	{
		// Clicks are ignored unless the scene is in PLAY and the loop video is showing.
		if (ePhase != E_PHASE.PLAY || videoState != E_VIDEO.LOOP)
		{
			return;
		}
		switch (go.name)
		{
		// Same as a key press, except that the light bar colour is not set.
		case "Bg":
			Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
			Singleton<GS_AudioMng>.Instance.stopBGM();
			SingletonMono<GS_FadeMng>.Instance.hideFade();
			ePhase = E_PHASE.FADE_OUT;
			SingletonMono<GS_FadeMng>.Instance.startFadeOut();
			break;
		case "Quit":
			Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
			Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_AppShutdown", null, null);
			break;
		}
	}
}

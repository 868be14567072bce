// Settings: the settings menu and its pages (sound, window, keyboard keys), the credits and achievements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : IDisposable
{
	public void Dispose() { EngineLoop.FrameStarting = null; EngineLoop.FrameEnded = null; }

	static bool SceneIs(string name) { return EngineLoop.GetRoots(EngineLoop.ActiveSceneHandle).Any(r => r.name == name); }

	static GameObject Prefab(string key, Type type) { return (GameObject)EngineAssets.Load(key, type); }

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static object Get(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	/// <summary>The live copy of a scene or page script, active or hidden.</summary>
	static T Live<T>() where T : Component
	{
		return EngineLoop.AllObjects.Where(go => EngineLoop.GetSceneHandle(go) != EngineLoop.PrefabSceneHandle)
			.SelectMany(go => go.GetComponents<T>()).FirstOrDefault();
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>The scene's persistent onClick wiring: runs wire once on each live T before its first frame.</summary>
	static void WireEach<T>(Action<T> wire) where T : Component
	{
		HashSet<T> done = new HashSet<T>();
		EngineLoop.FrameStarting += () =>
		{
			foreach (GameObject go in EngineLoop.AllObjects)
				foreach (T c in go.GetComponents<T>())
					if (EngineLoop.GetSceneHandle(go) != EngineLoop.PrefabSceneHandle && done.Add(c)) wire(c);
		};
	}

	/// <summary>The settings menu scene as it holds its six entries (buttons[] order), each wired to onClock.</summary>
	static void SettingMenuScene()
	{
		GameObject menu = Prefab("Scene/SettingMenuSteam", typeof(GameObject));
		Transform list = Child(menu.transform, "Buttons").transform;
		string[] names = { "Btn_MenuSound", "Btn_MenuWindow", "Btn_MenuKeyconfigController", "Btn_MenuKeyconfigKeyboard", "Btn_MenuHowTo", "Btn_MenuCredit" };
		Set(menu.GetComponent<SettingMenu>(), "buttons", names.Select(n => Child(list, n).AddComponent<Button>()).ToArray());
		WireEach<SettingMenu>(m =>
		{
			foreach (Button b in m.GetComponentsInChildren<Button>(true))
			{
				GameObject go = b.gameObject;
				b.onClick.AddListener(() => m.onClock(go));
			}
		});
	}

	static GameHost Boot(string install, out StringWriter log, string persona = "Player")
	{
		log = new StringWriter();
		GameHost host = GameHost.Start(new HostOptions { InstallFolder = install, PersonaName = persona }, log);
		EngineLoop.FrameStarting = null;
		SettingMenuScene();
		host.Frames(120);
		return host;
	}

	static string NewInstall() { return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")); }

	/// <summary>Opens a settings page straight from the settings menu's page handler.</summary>
	static void OpenPage(GameHost host, Settings.E_PAGE page)
	{
		Singleton<GameData>.Instance.TransitionPage = page;
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.SETTINGS);
		host.Frames(30);
		host.Frames(60);
	}

	/// <summary>Settings "Back": saves and returns to the settings menu.</summary>
	static void Back(GameHost host)
	{
		Live<Settings>().onClick(Live<Settings>().transform.Find("Back").gameObject);
		host.Frames(90);
	}

	static float Mixer(string name)
	{
		AudioMixer mixer = (AudioMixer)Get(Singleton<GS_AudioMng>.Instance, "mixer");
		mixer.GetFloat(name, out float value);
		return value;
	}

	[Fact]
	public void SettingsMenuMovesBetweenEntriesOpensThePageAndCancelsToTheMainMenu()
	{
		GameHost host = Boot(NewInstall(), out StringWriter log);
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.SETTING_MENU_STEAM);
		host.Frames(60);
		Assert.True(SceneIs("SettingMenu"));
		foreach (string key in new[] { "S", "S", "W" })
		{
			host.Press(key);
			host.Frames(2);
		}
		host.Press("L");
		host.Frames(60);
		Assert.True(SceneIs("Settings"));
		Assert.Equal(Settings.E_PAGE.WINDOW, Singleton<GameData>.Instance.TransitionPage);
		Assert.NotNull(Live<Settings_Window>());
		host.Frames(30);
		host.Press("K");
		host.Frames(60);
		Assert.True(SceneIs("SettingMenu"));
		// the menu comes back on the entry of the page it opened
		Assert.Equal("Btn_MenuWindow", ((Button)Get(Live<SettingMenu>(), "selectBtn")).name);
		host.Press("K");
		host.Frames(60);
		Assert.Contains("[scene] MainMenu", log.ToString());
	}

	[Theory]
	[InlineData(3, "Settings_Keyconfig")]
	[InlineData(5, "Credit")]
	public void EachSettingsMenuEntryOpensItsPage(int downs, string page)
	{
		GameHost host = Boot(NewInstall(), out StringWriter log);
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.SETTING_MENU_STEAM);
		host.Frames(60);
		for (int i = 0; i < downs; i++)
		{
			host.Press("S");
			host.Frames(2);
		}
		host.Press("L");
		host.Frames(90);
		Assert.Contains(EngineLoop.AllObjects, go => go.name == page && EngineLoop.GetSceneHandle(go) != EngineLoop.PrefabSceneHandle);
	}

	[Fact]
	public void VolumeLevelsReachTheMixerAtOnceAreSavedAndAppliedAtBoot()
	{
		string install = NewInstall();
		GameHost host = Boot(install, out StringWriter log);
		// the sound page holds a BGM row and an SE row
		MusicTests.FillSoundPage();
		OpenPage(host, Settings.E_PAGE.SOUND);
		float before = Mixer("BGMVolume");
		PS_VolumeSetting[] rows = (PS_VolumeSetting[])Get(Get(Live<Settings_Sound>(), "volMenu"), "volume");
		rows[0].onClock(Child(rows[0].transform, "Volume_Icon_Max"));
		rows[1].onClock(Child(rows[1].transform, "Volume_Icon_Min"));
		Assert.Equal(5, Singleton<GameData>.Instance.SettingData.getVolume(SettingSaveData.E_VOLUME.BGM_VOL));
		Assert.Equal(0, Singleton<GameData>.Instance.SettingData.getVolume(SettingSaveData.E_VOLUME.SE_VOL));
		Assert.NotEqual(before, Mixer("BGMVolume"));
		Assert.Equal(0f, Mixer("BGMVolume"));
		Assert.Equal(-80f, Mixer("SEVolume"));
		Back(host);

		Boot(install, out log);
		Assert.Equal(0f, Mixer("BGMVolume"));
		Assert.Equal(-80f, Mixer("SEVolume"));
	}

	[Fact]
	public void ApplySetsTheWindowSizeAndModeOnTheScreenSavedAndAppliedAtBoot()
	{
		string install = NewInstall();
		GameHost host = Boot(install, out StringWriter log);
		bool full = Screen.fullScreen;
		OpenPage(host, Settings.E_PAGE.WINDOW);
		Settings_Window window = Live<Settings_Window>();
		window.onClick(Child(window.transform, "ArrowL_Window"));
		window.onClick(Child(window.transform, "ArrowR_Screen"));
		Assert.Equal(1920, Screen.width);
		window.onClick(Child(window.transform, "Btn_Apply"));
		Assert.Equal(1600, Screen.width);
		Assert.Equal(900, Screen.height);
		Assert.Equal(!full, Screen.fullScreen);
		Back(host);

		Screen.SetResolution(1920, 1080, full);
		Boot(install, out log);
		Assert.Equal(1600, Screen.width);
		Assert.Equal(900, Screen.height);
		Assert.Equal(!full, Screen.fullScreen);
	}

	/// <summary>The keyboard page's BASIC list: a keyboard PS_Keyconfig whose first row is the confirm (A) row, and the reset row.</summary>
	static void KeyboardPage() { KeyPage("Settings_ConfigKeyboard", Settings_Keyconfig.E_TYPE.E_KEYBOARD); }

	/// <summary>A key page's BASIC list of the given type: its first row is the confirm (A) row, and the reset row.</summary>
	static void KeyPage(string key, Settings_Keyconfig.E_TYPE type)
	{
		GameObject page = Prefab(key, typeof(UnityEngine.Object));
		PS_Keyconfig basic = (PS_Keyconfig)Get(page.GetComponent<Settings_Keyconfig>(), "basic");
		Set(basic, "eType", type);
		// one page of rows under the page scroller
		RectTransform pages = (RectTransform)Get(Get(basic, "page"), "scrollTarget");
		GameObject row = Child(Child(Child(pages, "Page_0").transform, "Row_A").transform, "Key_A");
		row.AddComponent<Button>();
		row.AddComponent<PS_ConfigKeyUnit>().Key = GS_Input.E_KEY.A;
		GameObject reset = Child(basic.transform, "ItemResetKeySetting");
		reset.AddComponent<Button>();
		Set(basic, "goInitBtn", new[] { row });
		WireEach<PS_Keyconfig>(k =>
		{
			foreach (Button b in k.GetComponentsInChildren<Button>(true))
			{
				GameObject go = b.gameObject;
				if (go.name == "Key_A" || go.name == "ItemResetKeySetting") b.onClick.AddListener(() => k.onClick(go));
			}
		});
	}

	static PS_Keyconfig LiveKeyboardList()
	{
		return (PS_Keyconfig)Get(Live<Settings_Keyconfig>(), "basic");
	}

	[Fact]
	public void KeyboardRebindMakesTheNewKeyConfirmSwapsOnCollisionIsSavedAndResets()
	{
		string install = NewInstall();
		GameHost host = Boot(install, out StringWriter log);
		KeyboardPage();
		OpenPage(host, Settings.E_PAGE.KEYBOARD);
		PS_Keyconfig live = LiveKeyboardList();
		U_KEYCODE keys = Singleton<GameData>.Instance.userKeycode[0];

		host.Press("L");
		host.Frames(2);
		Assert.False(live.IS_SELECT);
		host.Press("P");
		host.Frames(3);
		Assert.True(live.IS_SELECT);
		Assert.Equal((int)Key.P, keys.A);
		// L no longer confirms; P does
		host.Press("L");
		host.Frames(2);
		Assert.True(live.IS_SELECT);
		host.Press("P");
		host.Frames(2);
		Assert.False(live.IS_SELECT);
		// K belongs to cancel (B): confirm takes K, cancel takes confirm's old key
		host.Press("K");
		host.Frames(3);
		Assert.Equal((int)Key.K, keys.A);
		Assert.Equal((int)Key.P, keys.B);
		Back(host);

		host = Boot(install, out log);
		Assert.Equal((int)Key.K, Singleton<GameData>.Instance.userKeycode[0].A);
		host.Press("K");
		Assert.True(GameInput.getKeyDown(GS_Input.E_KEY.A, GS_Input.E_TYPE.NO1));
		Assert.False(GameInput.getKeyDown(GS_Input.E_KEY.B, GS_Input.E_TYPE.NO1));

		// reset through Win_Confirm
		KeyboardPage();
		OpenPage(host, Settings.E_PAGE.KEYBOARD);
		live = LiveKeyboardList();
		live.onClick(live.transform.Find("ItemResetKeySetting").gameObject);
		host.Frames(30);
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		host.Frames(30);
		host.Call("Win_Confirm.onClick", "1");
		host.Frames(30);
		Assert.Equal((int)Key.L, Singleton<GameData>.Instance.userKeycode[0].A);
		Assert.Equal((int)Key.K, Singleton<GameData>.Instance.userKeycode[0].B);
	}

	[Fact]
	public void WithNoPadTheControllerPageTakesNoKeyboardKeyAndCancelsOnEscape()
	{
		GameHost host = Boot(NewInstall(), out StringWriter log);
		KeyPage("Settings_ConfigController", Settings_Keyconfig.E_TYPE.E_CONTROLLER);
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.SETTING_MENU_STEAM);
		host.Frames(60);
		host.Call("SettingMenu.onClock", "Btn_MenuKeyconfigController");
		host.Frames(90);
		Assert.Equal(Settings.E_PAGE.CONTROLLER, Singleton<GameData>.Instance.TransitionPage);
		PS_Keyconfig live = LiveKeyboardList();
		Assert.Null(Gamepad.current);
		Assert.Equal(GS_Input.E_KEY_TYPE.Keyboard, GameInput.KEY_TYPE);
		U_CONTROLLER pad = Singleton<GameData>.Instance.userController[0];
		int padA = pad.A;
		// A opens the confirm row for a pad button; a keyboard key is no pad button
		host.Press("L");
		host.Frames(2);
		Assert.False(live.IS_SELECT);
		host.Press("P");
		host.Frames(3);
		Assert.False(live.IS_SELECT);
		Assert.Equal(padA, pad.A);
		Assert.Equal((int)Key.L, Singleton<GameData>.Instance.userKeycode[0].A);
		// Escape gives up the wait, and the page stays open
		host.Press("Escape");
		host.Frames(3);
		Assert.True(live.IS_SELECT);
		Assert.Equal(padA, pad.A);
		Assert.NotNull(Live<Settings_Keyconfig>());
		Assert.True(SceneIs("Settings"));
	}

	/// <summary>The puzzle keys page: a button per action (the last, MAX, is the reset row) under one list, each with its own
	/// key icon; the cursor starts on the paint button; a tab and a menu per E_MENU.</summary>
	static void PuzzleKeysPage()
	{
		GameObject page = Prefab("Settings_Puzzle", typeof(UnityEngine.Object));
		Settings_Controller controller = page.GetComponent<Settings_Controller>();
		Transform list = Child(page.transform, "Keys").transform;
		PS_BtnChangeKey[] btns = new PS_BtnChangeKey[(int)SettingSaveData.E_KEY_ACTION.MAX + 1];
		for (int i = 0; i < btns.Length; i++)
		{
			// made apart from the page, so that its icon is its own
			btns[i] = new GameObject("Key_" + (SettingSaveData.E_KEY_ACTION)i).AddComponent<PS_BtnChangeKey>();
			Set(btns[i], "actionType", (SettingSaveData.E_KEY_ACTION)i);
			btns[i].gameObject.AddComponent<Button>();
			btns[i].transform.SetParent(list, false);
		}
		Set(controller, "btnKeySetting", btns);
		Set(controller, "btnSelect", btns[0].GetComponent<Button>());
		Set(controller, "goTab", new[] { Child(page.transform, "Tab_Controller"), Child(page.transform, "Tab_Keyboard") });
		Set(controller, "goMenu", new[] { Child(page.transform, "Menu_Controller"), Child(page.transform, "Menu_Keyboard") });
		// the keyboard tab's key list scrolls one page
		Child((Transform)Get(Get(Get(controller, "keyboard"), "page"), "scrollTarget"), "Page_0");
	}

	static string KeyIcon(Settings_Controller page, SettingSaveData.E_KEY_ACTION action)
	{
		PS_BtnChangeKey btn = ((PS_BtnChangeKey[])Get(page, "btnKeySetting"))[(int)action];
		return ((Image)Get(Get(btn, "iconKey"), "imgKey")).sprite.name;
	}

	[Fact]
	public void PuzzleKeysSwapOnCollisionAreSavedAndResetThroughTheConfirm()
	{
		string install = NewInstall();
		GameHost host = Boot(install, out StringWriter log);
		PuzzleKeysPage();
		// no menu entry sets this page: it opens as its own TransitionPage would show it
		OpenPage(host, Settings.E_PAGE.PUZZLE);
		Settings_Controller page = Live<Settings_Controller>();
		SettingSaveData setting = Singleton<GameData>.Instance.SettingData;
		Assert.Equal("keyA", KeyIcon(page, SettingSaveData.E_KEY_ACTION.PAINT));
		// A opens the paint button, B takes it: check (which had B) takes A
		host.Press("L");
		host.Frames(2);
		host.Press("K");
		host.Frames(2);
		Assert.Equal(GS_Input.E_KEY.B, setting.KEY_PAINT);
		Assert.Equal(GS_Input.E_KEY.A, setting.KEY_CHECK);
		Assert.Equal("keyB", KeyIcon(page, SettingSaveData.E_KEY_ACTION.PAINT));
		Assert.Equal("keyA", KeyIcon(page, SettingSaveData.E_KEY_ACTION.CHECK));
		Assert.True(SceneIs("Settings"));
		// down to the hint button, which takes X from the mark button
		foreach (string key in new[] { "S", "S", "S" }) { host.Press(key); host.Frames(2); }
		host.Press("L");
		host.Frames(2);
		host.Press("I");
		host.Frames(2);
		Assert.Equal(GS_Input.E_KEY.X, setting.KEY_HINT);
		Assert.Equal(GS_Input.E_KEY.Y, setting.KEY_MARK);
		Back(host);

		host = Boot(install, out log);
		setting = Singleton<GameData>.Instance.SettingData;
		Assert.Equal(GS_Input.E_KEY.B, setting.KEY_PAINT);
		Assert.Equal(GS_Input.E_KEY.A, setting.KEY_CHECK);
		Assert.Equal(GS_Input.E_KEY.Y, setting.KEY_MARK);
		Assert.Equal(GS_Input.E_KEY.X, setting.KEY_HINT);

		// the reset row (the last button) asks through Win_Confirm, then puts back A, B, X, Y
		PuzzleKeysPage();
		OpenPage(host, Settings.E_PAGE.PUZZLE);
		page = Live<Settings_Controller>();
		foreach (string key in new[] { "S", "S", "S", "S" }) { host.Press(key); host.Frames(2); }
		host.Press("L");
		host.Frames(30);
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		host.Call("Win_Confirm.onClick", "1");
		host.Frames(30);
		Assert.Equal(GS_Input.E_KEY.A, setting.KEY_PAINT);
		Assert.Equal(GS_Input.E_KEY.B, setting.KEY_CHECK);
		Assert.Equal(GS_Input.E_KEY.X, setting.KEY_MARK);
		Assert.Equal(GS_Input.E_KEY.Y, setting.KEY_HINT);
		Assert.Equal("keyA", KeyIcon(page, SettingSaveData.E_KEY_ACTION.PAINT));
	}

	/// <summary>The how-to page holds a slide set per tab, each with its own scroller of three slides, page number and arrows.</summary>
	static void HowToPage()
	{
		GameObject howTo = Prefab("Settings_HowTo", typeof(UnityEngine.Object));
		PS_HowToSlides[] sets = new PS_HowToSlides[(int)Settings_HowTo.E_SLIDE_TYPE.MAX];
		for (int i = 0; i < sets.Length; i++)
		{
			// made apart from the page, so that its blank parts are its own
			sets[i] = new GameObject("Slides_" + i).AddComponent<PS_HowToSlides>();
			sets[i].transform.SetParent(howTo.transform, false);
			Set(sets[i], "slideType", (Settings_HowTo.E_SLIDE_TYPE)i);
			Transform slides = (Transform)Get(Get(sets[i], "pageScroll"), "scrollTarget");
			for (int n = 1; n <= 3; n++) Child(slides, "Slide_" + n);
		}
		Set(howTo.GetComponent<Settings_HowTo>(), "items", sets);
	}

	/// <summary>The puzzle scene holds its game manager (whose tutorial prefab holds a step), its cut-ins and its BGM
	/// slot; the companion's prefab holds its three hidden-part patterns.</summary>
	static void TutorialPuzzleScene()
	{
		PS_PartsController.HiddenPattern[] patterns = Enumerable.Range(0, 3).Select(i => new PS_PartsController.HiddenPattern()).ToArray();
		foreach (PS_PartsController.HiddenPattern p in patterns) Set(p, "pattern", new PS_PartsController.HiddenParts[0]);
		Set(Prefab("Chara_Miku", typeof(UnityEngine.Object)).GetComponent<PS_PartsController>(), "pattern", patterns);
		Transform puzzle = Prefab("Scene/Puzzle", typeof(GameObject)).transform;
		PS_GameMng mng = new GameObject("GameMng").AddComponent<PS_GameMng>();
		mng.transform.SetParent(puzzle);
		Child(puzzle, "Cutin").AddComponent<PS_CutinController>();
		Set(mng.GetComponentInChildren<PS_SceneBgmController>(true), "eScene", Conf_Game.E_SCENE.PUZZLE);
		GameObject tutorial = EngineLoop.CreatePrefab("PuzzleTutorial");
		Child(tutorial.transform, "Step_Paint").AddComponent<PS_PuzzleTutorialStep>();
		Set(tutorial.AddComponent<PS_PuzzleTutorial>(), "steps", tutorial.GetComponentsInChildren<PS_PuzzleTutorialStep>());
		Set(mng, "prefTutorial", tutorial);
	}

	static string ShownPage(PS_HowToSlides set) { return ((TextMeshProUGUI)Get(Get(set, "pageNum"), "txtCurrentPage")).text; }

	[Fact]
	public void HowToChangesTabAndPageByKeysAndItsTutorialReplaysAndComesBack()
	{
		GameHost host = Boot(NewInstall(), out StringWriter log);
		TutorialPuzzleScene();
		HowToPage();
		OpenPage(host, Settings.E_PAGE.HOW_TO);
		Settings settings = Live<Settings>();
		Settings_HowTo page = Live<Settings_HowTo>();
		PS_HowToSlides[] sets = (PS_HowToSlides[])Get(page, "items");
		GameObject tutorial = settings.transform.Find("goTutorial").gameObject;
		Assert.True(sets[0].IsOpen);
		Assert.True(tutorial.activeSelf);
		// R1 turns to slide 2, the wheel (up) back to slide 1, L1 wraps to the last slide
		host.Press("U");
		host.Frames(70);
		Assert.Equal("2", ShownPage(sets[0]));
		host.Press("WheelUp");
		host.Frames(70);
		Assert.Equal("1", ShownPage(sets[0]));
		host.Press("E");
		host.Frames(70);
		Assert.Equal("3", ShownPage(sets[0]));
		// R1 from the last slide wraps to the first: its left arrow hides, the right one shows again
		host.Press("U");
		host.Frames(70);
		Assert.Equal("1", ShownPage(sets[0]));
		PS_PageScroll scroll = (PS_PageScroll)Get(sets[0], "pageScroll");
		Assert.True(((GameObject)Get(scroll, "arrowR")).activeSelf);
		Assert.False(((GameObject)Get(scroll, "arrowL")).activeSelf);
		// R2 opens the second set; only the first shows the tutorial, and X does nothing here
		host.Press("O");
		host.Frames(5);
		Assert.Equal(Settings_HowTo.E_SLIDE_TYPE.SLIDE_2, Get(page, "currentTab"));
		Assert.True(sets[1].IsOpen);
		Assert.False(sets[0].IsOpen);
		Assert.False(tutorial.activeSelf);
		host.Press("I");
		host.Frames(30);
		Assert.True(SceneIs("Settings"));
		// L2 twice wraps through the first set to the third
		host.Press("Q");
		host.Frames(5);
		Assert.True(tutorial.activeSelf);
		host.Press("Q");
		host.Frames(5);
		Assert.Equal(Settings_HowTo.E_SLIDE_TYPE.SLIDE_3, Get(page, "currentTab"));
		host.Press("O");
		host.Frames(5);
		Assert.Equal(Settings_HowTo.E_SLIDE_TYPE.SLIDE_1, Get(page, "currentTab"));
		// X on the first set replays the tutorial puzzle
		host.Press("I");
		host.Frames(60);
		Assert.True(SceneIs("Puzzle"));
		Assert.True(Singleton<GameData>.Instance.IsRePlayTutorial);
		Assert.Equal("Q0_001", Singleton<GameData>.Instance.CommonData.getLastPlay());
		// SELECT asks to skip the tutorial; "yes" goes back to the settings, which open the how-to page again
		host.Frames(120);
		host.Press("Tab");
		host.Frames(30);
		host.Call("Win_TutorialSkip.onClick", "1");
		host.Frames(120);
		Assert.True(SceneIs("Settings"));
		Assert.NotNull(Live<Settings_HowTo>());
		Assert.False(Singleton<GameData>.Instance.IsRePlayTutorial);
	}

	[Fact]
	public void TheHowToTutorialButtonReplaysTheTutorial()
	{
		GameHost host = Boot(NewInstall(), out StringWriter log);
		TutorialPuzzleScene();
		HowToPage();
		OpenPage(host, Settings.E_PAGE.HOW_TO);
		Settings settings = Live<Settings>();
		settings.onClick(Child(settings.transform, "Tutorial"));
		host.Frames(60);
		Assert.True(SceneIs("Puzzle"));
		Assert.True(Singleton<GameData>.Instance.IsRePlayTutorial);
	}

	[Fact]
	public void CreditsShowThePersonaNameAfterAllClear()
	{
		GameHost host = Boot(NewInstall(), out StringWriter log, "Tester");
		Singleton<GameData>.Instance.CommonData.setAllClearState(CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR);
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.SETTING_MENU_STEAM);
		host.Frames(60);
		host.Call("SettingMenu.onClock", "Btn_MenuCredit");
		host.Frames(120);
		Assert.True(SceneIs("Credit"));
		Transform name = Live<Credit>().transform.Find("goSpecialThanks/Name");
		Assert.Equal("Tester", name.GetComponent<TextMeshProUGUI>().text);
		host.Press("K");
		host.Frames(90);
		Assert.True(SceneIs("SettingMenu"));
		Assert.Equal("Btn_MenuCredit", ((Button)Get(Live<SettingMenu>(), "selectBtn")).name);
	}

	[Fact]
	public void AnUnlockedAchievementIsSetAndStoredBySteamAndItsCallbackArrives()
	{
		GameHost host = Boot(NewInstall(), out StringWriter log);
		SW_Mng steam = SingletonMono<SW_Mng>.Instance;
		Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.WELCOME);
		Assert.True(SteamStandIn.StoredAchievements["WELCOME"]);
		Assert.Equal(1, Singleton<GameData>.Instance.dicAchievement[((int)Conf_Platform.E_ACHIEVEMENT.WELCOME).ToString()].UNLOCK);
		Assert.Equal(1, (int)Get(steam, "nConnectCounter"));
		// the stored callbacks arrive on the next frame and close the pending request
		host.Frames(1);
		Assert.Equal(0, (int)Get(steam, "nConnectCounter"));
		Assert.True(steam.isAchivement((int)Conf_Platform.E_ACHIEVEMENT.WELCOME));
	}
}

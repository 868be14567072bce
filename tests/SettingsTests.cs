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
	[InlineData(0, "Settings_Sound")]
	[InlineData(1, "Settings_Window")]
	[InlineData(2, "Settings_Keyconfig")]
	[InlineData(3, "Settings_Keyconfig")]
	[InlineData(4, "Settings_HowTo")]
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
	static void KeyboardPage()
	{
		GameObject page = Prefab("Settings_ConfigKeyboard", typeof(UnityEngine.Object));
		PS_Keyconfig basic = (PS_Keyconfig)Get(page.GetComponent<Settings_Keyconfig>(), "basic");
		Set(basic, "eType", Settings_Keyconfig.E_TYPE.E_KEYBOARD);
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
	public void TheHowToTutorialButtonReplaysTheTutorialAndComesBackToHowTo()
	{
		GameHost host = Boot(NewInstall(), out StringWriter log);
		// the page holds a slide set per tab, each scroller with its slides
		GameObject howTo = Prefab("Settings_HowTo", typeof(UnityEngine.Object));
		PS_HowToSlides[] sets = new PS_HowToSlides[(int)Settings_HowTo.E_SLIDE_TYPE.MAX];
		for (int i = 0; i < sets.Length; i++) sets[i] = Child(howTo.transform, "Slides_" + i).AddComponent<PS_HowToSlides>();
		Set(howTo.GetComponent<Settings_HowTo>(), "items", sets);
		foreach (PS_PageScroll scroll in howTo.GetComponentsInChildren<PS_PageScroll>(true))
			Child((Transform)Get(scroll, "scrollTarget"), "Slide_1");
		OpenPage(host, Settings.E_PAGE.HOW_TO);
		Settings settings = Live<Settings>();
		Assert.True(settings.transform.Find("goTutorial").gameObject.activeSelf);
		settings.onClick(Child(settings.transform, "Tutorial"));
		host.Frames(60);
		Assert.True(SceneIs("Puzzle"));
		Assert.True(Singleton<GameData>.Instance.IsRePlayTutorial);
		Assert.Equal("Q0_001", Singleton<GameData>.Instance.CommonData.getLastPlay());
		// the replayed tutorial ends in the settings scene (PS_PuzzleTutorial, Puzzle_Result)
		Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.SOUND;
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.SETTINGS);
		Time.timeScale = 1f;
		host.Frames(60);
		Assert.True(SceneIs("Settings"));
		Assert.NotNull(Live<Settings_HowTo>());
		Assert.False(Singleton<GameData>.Instance.IsRePlayTutorial);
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

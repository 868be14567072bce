// Settings: the settings menu and its pages (sound, window, key configuration, how-to), the credits and
// achievements, reached from the main menu as typed (Enter, then the keys), through the content the host applies.
using System;
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
	/// <summary>The live copy of a scene or page script, active or hidden.</summary>
	static T Live<T>() where T : Component
	{
		return EngineLoop.AllObjects.Where(go => EngineLoop.GetSceneHandle(go) != EngineLoop.PrefabSceneHandle)
			.SelectMany(go => go.GetComponents<T>()).FirstOrDefault();
	}

	/// <summary>Keys typed one after another, each held for a frame and then released.</summary>
	static void Type(GameHost host, params string[] keys)
	{
		foreach (string key in keys) { host.Press(key); host.Frame(); }
	}

	/// <summary>Main menu -> settings menu (Enter).</summary>
	static GameHost ToSettingMenu(out StringWriter log, string install = null, bool allClear = false)
	{
		GameHost host = TestHost.ToMainMenu(out log, install: install);
		if (allClear) Singleton<GameData>.Instance.CommonData.setAllClearState(CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR);
		host.Press("Enter");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("SettingMenu"));
		host.Frames(60);
		return host;
	}

	/// <summary>Main menu -> settings menu -> the entry so many rows down (S) -> L.</summary>
	static GameHost ToPage(out StringWriter log, int downs, string install = null)
	{
		GameHost host = ToSettingMenu(out log, install);
		for (int i = 0; i < downs; i++) Type(host, "S");
		host.Press("L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Settings"));
		host.Frames(90);
		return host;
	}

	/// <summary>Cancel: the page saves and the settings menu comes back.</summary>
	static void Back(GameHost host)
	{
		host.Press("K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("SettingMenu"));
		host.Frames(30);
	}

	static float Mixer(string name)
	{
		AudioMixer mixer = (AudioMixer)TestHost.Get(Singleton<GS_AudioMng>.Instance, "mixer");
		mixer.GetFloat(name, out float value);
		return value;
	}

	[Fact]
	public void SettingsMenuMovesBetweenEntriesOpensThePageAndCancelsToTheMainMenu()
	{
		GameHost host = ToSettingMenu(out StringWriter log);
		Type(host, "S", "S", "W");
		host.Press("L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Settings"));
		host.Frames(60);
		Assert.Equal(Settings.E_PAGE.WINDOW, Singleton<GameData>.Instance.TransitionPage);
		Assert.NotNull(Live<Settings_Window>());
		Back(host);
		// the menu comes back on the entry of the page it opened
		Assert.Equal("Btn_MenuWindow", ((Button)TestHost.Get(Live<SettingMenu>(), "selectBtn")).name);
		host.Press("K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("MainMenu"));
		Assert.True(TestHost.SceneIs("MainMenu"));
	}

	[Fact]
	public void VolumeLevelsReachTheMixerAtOnceAreSavedAndAppliedAtBoot()
	{
		GameHost host = ToPage(out StringWriter log, 0);
		float before = Mixer("BGMVolume");
		// right raises the BGM row; down to the SE row, left lowers it
		Type(host, "D", "S", "A", "A", "A");
		Assert.Equal(4, Singleton<GameData>.Instance.SettingData.getVolume(SettingSaveData.E_VOLUME.BGM_VOL));
		Assert.Equal(0, Singleton<GameData>.Instance.SettingData.getVolume(SettingSaveData.E_VOLUME.SE_VOL));
		Assert.NotEqual(before, Mixer("BGMVolume"));
		Assert.Equal(-80f, Mixer("SEVolume"));
		float bgm = Mixer("BGMVolume");
		Assert.Contains("txtVol: \"4\"", host.Show());
		Back(host);

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(bgm, Mixer("BGMVolume"));
		Assert.Equal(-80f, Mixer("SEVolume"));
	}

	[Fact]
	public void ApplySetsTheWindowSizeAndModeOnTheScreenSavedAndAppliedAtBoot()
	{
		bool full = Screen.fullScreen;
		GameHost host = ToPage(out StringWriter log, 1);
		// right on the mode row, down to the size row, left a size, down to Apply, A
		Type(host, "D", "S", "A", "S");
		Assert.Equal(1920, Screen.width);
		Type(host, "L");
		Assert.Equal(1600, Screen.width);
		Assert.Equal(900, Screen.height);
		Assert.Equal(!full, Screen.fullScreen);
		Assert.Contains("Value: \"1600 x 900\"", host.Show());
		Back(host);

		Screen.SetResolution(1920, 1080, full);
		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(1600, Screen.width);
		Assert.Equal(900, Screen.height);
		Assert.Equal(!full, Screen.fullScreen);
	}

	static PS_Keyconfig LiveBasicList() { return (PS_Keyconfig)TestHost.Get(Live<Settings_Keyconfig>(), "basic"); }

	[Fact]
	public void KeyboardRebindMakesTheNewKeyConfirmSwapsOnCollisionIsSavedAndResets()
	{
		GameHost host = ToPage(out StringWriter log, 3);
		PS_Keyconfig live = LiveBasicList();
		U_KEYCODE keys = Singleton<GameData>.Instance.userKeycode[0];
		// A on the confirm row waits for a key; P takes it
		Type(host, "L");
		Assert.False(live.IS_SELECT);
		host.Press("P");
		host.Frames(2);
		Assert.True(live.IS_SELECT);
		Assert.Equal((int)Key.P, keys.A);
		// L no longer confirms; P does
		Type(host, "L");
		Assert.True(live.IS_SELECT);
		Type(host, "P");
		Assert.False(live.IS_SELECT);
		// K belongs to cancel (B): confirm takes K, cancel takes confirm's old key
		host.Press("K");
		host.Frames(2);
		Assert.Equal((int)Key.K, keys.A);
		Assert.Equal((int)Key.P, keys.B);
		// P now cancels at its first press (saving), and K confirms in the settings menu
		host.Frames(2);
		host.Press("P");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("SettingMenu"), 120);
		Assert.True(TestHost.SceneIs("SettingMenu"));
		host.Frames(30);
		host.Press("K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Settings"));
		host.Frames(60);
		Assert.NotNull(Live<Settings_Keyconfig>());

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal((int)Key.K, Singleton<GameData>.Instance.userKeycode[0].A);
		again.Press("K");
		Assert.True(GameInput.getKeyDown(GS_Input.E_KEY.A, GS_Input.E_TYPE.NO1));
		Assert.False(GameInput.getKeyDown(GS_Input.E_KEY.B, GS_Input.E_TYPE.NO1));
	}

	[Fact]
	public void TheKeyboardResetRowPutsTheKeysBackAfterItsConfirm()
	{
		GameHost host = ToPage(out StringWriter log, 3);
		Type(host, "L", "P");
		host.Frames(2);
		Assert.Equal((int)Key.P, Singleton<GameData>.Instance.userKeycode[0].A);
		// down to the reset row, P (confirm now) asks; yes is the window's default button
		Type(host, "S", "P");
		host.Frames(30);
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		Type(host, "P");
		host.Frames(30);
		Assert.Equal((int)Key.L, Singleton<GameData>.Instance.userKeycode[0].A);
		Assert.Equal((int)Key.K, Singleton<GameData>.Instance.userKeycode[0].B);
	}

	[Fact]
	public void WithNoPadTheControllerPageTakesNoKeyboardKeyAndCancelsOnEscape()
	{
		GameHost host = ToPage(out StringWriter log, 2);
		Assert.Equal(Settings.E_PAGE.CONTROLLER, Singleton<GameData>.Instance.TransitionPage);
		PS_Keyconfig live = LiveBasicList();
		Assert.Null(Gamepad.current);
		Assert.Equal(GS_Input.E_KEY_TYPE.Keyboard, GameInput.KEY_TYPE);
		U_CONTROLLER pad = Singleton<GameData>.Instance.userController[0];
		int padA = pad.A;
		// A opens the confirm row for a pad button; a keyboard key is no pad button
		Type(host, "L");
		Assert.False(live.IS_SELECT);
		host.Press("P");
		host.Frames(2);
		Assert.False(live.IS_SELECT);
		Assert.Equal(padA, pad.A);
		Assert.Equal((int)Key.L, Singleton<GameData>.Instance.userKeycode[0].A);
		// Escape gives up the wait, and the page stays open
		host.Press("Escape");
		host.Frames(2);
		Assert.True(live.IS_SELECT);
		Assert.Equal(padA, pad.A);
		Assert.True(TestHost.SceneIs("Settings"));
	}

	static string KeyIcon(Settings_Controller page, SettingSaveData.E_KEY_ACTION action)
	{
		PS_BtnChangeKey btn = ((PS_BtnChangeKey[])TestHost.Get(page, "btnKeySetting"))[(int)action];
		return ((Image)TestHost.Get(TestHost.Get(btn, "iconKey"), "imgKey")).sprite.name;
	}

	[Fact]
	public void PuzzleKeysSwapOnCollisionAreSavedAndResetThroughTheConfirm()
	{
		// no menu entry sets this page: the sound entry's transition carries it as its TransitionPage would
		GameHost host = ToSettingMenu(out StringWriter log);
		host.Press("L");
		Singleton<GameData>.Instance.TransitionPage = Settings.E_PAGE.PUZZLE;
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Settings"));
		host.Frames(90);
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
		// down to the hint button, which takes X from the mark button
		Type(host, "S", "S", "S");
		host.Press("L");
		host.Frames(2);
		host.Press("I");
		host.Frames(2);
		Assert.Equal(GS_Input.E_KEY.X, setting.KEY_HINT);
		Assert.Equal(GS_Input.E_KEY.Y, setting.KEY_MARK);
		// the reset row (the last button) asks through Win_Confirm, then puts back A, B, X, Y
		Type(host, "S");
		host.Press("L");
		host.Frames(30);
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		host.Press("L");
		host.Frames(30);
		Assert.Equal(GS_Input.E_KEY.A, setting.KEY_PAINT);
		Assert.Equal(GS_Input.E_KEY.B, setting.KEY_CHECK);
		Assert.Equal(GS_Input.E_KEY.X, setting.KEY_MARK);
		Assert.Equal(GS_Input.E_KEY.Y, setting.KEY_HINT);
		Assert.Equal("keyA", KeyIcon(page, SettingSaveData.E_KEY_ACTION.PAINT));
	}

	static string ShownPage(PS_HowToSlides set) { return ((TextMeshProUGUI)TestHost.Get(TestHost.Get(set, "pageNum"), "txtCurrentPage")).text; }

	[Fact]
	public void HowToChangesTabAndPageByKeysAndItsTutorialReplaysAndComesBack()
	{
		GameHost host = ToPage(out StringWriter log, 4);
		Settings settings = Live<Settings>();
		Settings_HowTo page = Live<Settings_HowTo>();
		PS_HowToSlides[] sets = (PS_HowToSlides[])TestHost.Get(page, "items");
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
		PS_PageScroll scroll = (PS_PageScroll)TestHost.Get(sets[0], "pageScroll");
		Assert.True(((GameObject)TestHost.Get(scroll, "arrowR")).activeSelf);
		Assert.False(((GameObject)TestHost.Get(scroll, "arrowL")).activeSelf);
		// R2 opens the second set; only the first shows the tutorial, and X does nothing here
		host.Press("O");
		host.Frames(5);
		Assert.Equal(Settings_HowTo.E_SLIDE_TYPE.SLIDE_2, TestHost.Get(page, "currentTab"));
		Assert.True(sets[1].IsOpen);
		Assert.False(sets[0].IsOpen);
		Assert.False(tutorial.activeSelf);
		host.Press("I");
		host.Frames(30);
		Assert.True(TestHost.SceneIs("Settings"));
		// L2 twice wraps through the first set to the third
		host.Press("Q");
		host.Frames(5);
		Assert.True(tutorial.activeSelf);
		host.Press("Q");
		host.Frames(5);
		Assert.Equal(Settings_HowTo.E_SLIDE_TYPE.SLIDE_3, TestHost.Get(page, "currentTab"));
		host.Press("O");
		host.Frames(5);
		Assert.Equal(Settings_HowTo.E_SLIDE_TYPE.SLIDE_1, TestHost.Get(page, "currentTab"));
		// X on the first set opens the tutorial puzzle
		host.Press("I");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Puzzle"), 120);
		Assert.True(TestHost.SceneIs("Puzzle"));
		Assert.True(Singleton<GameData>.Instance.IsRePlayTutorial);
		Assert.Equal("Q0_001", Singleton<GameData>.Instance.CommonData.getLastPlay());
		// played through, the result page's button leads back to the how-to page
		StageTests.ClearTheTutorialPuzzle(host);
		host.Frames(240);
		host.Execute("call PS_ClearAnim.playResultSe");
		host.Execute("call PS_ClearAnim.onAnimFinish");
		host.Frames(120);
		host.Press("L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Settings"), 600);
		host.Frames(5);
		Assert.NotNull(Live<Settings_HowTo>());
	}

	[Fact]
	public void CreditsShowThePersonaNameAfterAllClearAndGoBackToTheMenu()
	{
		GameHost host = ToSettingMenu(out StringWriter log, allClear: true);
		Type(host, "S", "S", "S", "S", "S");
		host.Press("L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Credit"));
		host.Frames(60);
		Transform name = Live<Credit>().transform.Find("goSpecialThanks/Name");
		Assert.Equal("Player", name.GetComponent<TextMeshProUGUI>().text);
		// the menu's BGM fade-out, still running when the credits start theirs, does not stop it
		Assert.True(Singleton<GS_AudioMng>.Instance.isPlayBgm());
		host.Press("K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("SettingMenu"));
		host.Frames(30);
		Assert.Equal("Btn_MenuCredit", ((Button)TestHost.Get(Live<SettingMenu>(), "selectBtn")).name);
	}

	[Fact]
	public void AnUnlockedAchievementIsSetAndStoredBySteamAndItsCallbackArrives()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(120);
		SW_Mng steam = SingletonMono<SW_Mng>.Instance;
		Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.WELCOME);
		Assert.True(SteamStandIn.StoredAchievements["WELCOME"]);
		Assert.Equal(1, Singleton<GameData>.Instance.dicAchievement[((int)Conf_Platform.E_ACHIEVEMENT.WELCOME).ToString()].UNLOCK);
		Assert.Equal(1, (int)TestHost.Get(steam, "nConnectCounter"));
		// the stored callbacks arrive on the next frame and close the pending request
		host.Frames(1);
		Assert.Equal(0, (int)TestHost.Get(steam, "nConnectCounter"));
		Assert.True(steam.isAchivement((int)Conf_Platform.E_ACHIEVEMENT.WELCOME));
	}
}

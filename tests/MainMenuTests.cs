// The main menu and its room from the start, through the scene and prefab content the host applies.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D.Animation;
using Xunit;

/// <summary>
/// Each test builds its own host through TestHost.ToMainMenu, which returns once a MainMenu exists
/// and its IS_PLAY is true. Tests run one at a time, because the assembly disables test
/// parallelization and the tests read shared singletons such as GameData.
/// </summary>
public class MainMenuTests
{
	[Fact]
	public void TheMainMenuShowsTheSixRoomButtonsAndTheSelectedOnesGuide()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		// Show returns the screen as a string, and the checks look for button names and the
		// txtTitle line in it.
		string screen = host.Show();
		foreach (string b in new[] { "Btn_StageSelect", "Btn_StageSelectSp", "Btn_Music", "Btn_CharaMenu", "Btn_DataMenu", "Btn_HouseSetting" })
			Assert.Contains(b, screen);
		Assert.Contains("txtTitle: \"Puzzle\"", screen);
		// One press of D moves the selection to the next button, so the guide title changes from
		// Puzzle to Special.
		host.Press("D");
		Assert.Contains("txtTitle: \"Special\"", host.Show());
		// The boot object's on-screen log must not contain exception text, and a null log text
		// counts as empty.
		Assert.DoesNotContain("Exception", host.BootObject.transform.Find("Common_Canvas/Log/Text").GetComponent<UnityEngine.UI.Text>().text ?? "");
	}

	/// <summary>
	/// rights is the number of D presses from the first button. The scenes follow the button order,
	/// and the house setting button (index 5) opens ItemMenu.
	/// </summary>
	[Theory]
	[InlineData(0, "StageSelect")]
	[InlineData(1, "StageSelectSp")]
	[InlineData(2, "Music")]
	[InlineData(3, "CharaMenu")]
	[InlineData(4, "DataMenu")]
	[InlineData(5, "ItemMenu")]
	public void TheKeysMoveToARoomButtonAndConfirmOpensItsScene(int rights, string scene)
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		for (int i = 0; i < rights; i++) { host.Press("D"); host.Frame(); }
		host.Press("L");
		// Waits up to 600 frames for an active root with the scene's name. The assert that follows
		// turns a timeout into a failure.
		TestHost.FramesUntil(host, () => TestHost.SceneIs(scene), 600);
		Assert.True(TestHost.SceneIs(scene));
	}

	[Fact]
	public void EnterOpensTheSettingsMenuAndCancelComesBack()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Press("Enter");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("SettingMenu"), 600);
		// The settings are loaded from Scene/SettingMenuSteam, but the scene's root object is
		// still named SettingMenu.
		Assert.Equal("Scene/SettingMenuSteam", Singleton<GS_SceneMng>.Instance.getActiveSceneName());
		host.Frames(60);
		// K acts as cancel here: the test waits until the MainMenu root is active again.
		host.Press("K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("MainMenu"), 600);
		Assert.True(TestHost.SceneIs("MainMenu"));
	}

	[Fact]
	public void TabHidesTheInterfaceAndAnyKeyBringsItBack()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		host.Press("Tab");
		// ePhase is a private field, read by reflection, and Tab switches it to HIDE_UI at once.
		Assert.Equal("HIDE_UI", TestHost.Get(menu, "ePhase").ToString());
		// the hide animation's event
		host.Execute("call MainMenu.execute Hide");
		// After the Hide event has run, a key press (L here) brings the menu back to play.
		host.Press("L");
		Assert.True(menu.IS_PLAY);
		host.Execute("call MainMenu.execute Show");
		// Escape from the playing menu opens the shutdown window, which is checked through the
		// host's log lines.
		host.Press("Escape");
		host.Frames(5);
		Assert.Contains("[window] Win_AppShutdown opened", log.ToString());
	}

	[Fact]
	public void TheRewardMenuShowsTheShortageWindowWithTooFewClears()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		host.Press("I");
		host.Frames(5);
		Assert.True(menu.rewardMenu.IsOpen);
		host.Press("L");
		host.Frames(5);
		Assert.Contains("[window] Win_NotEnoughClear opened", log.ToString());
		host.Press("L");
		host.Frames(5);
		Assert.Contains("[window] Win_NotEnoughClear closed", log.ToString());
		Assert.Equal(0, Singleton<GameData>.Instance.CommonData.getHouseLv());
	}

	[Fact]
	public void TheRewardMenuRaisesTheHouseLevelWhenEnoughStagesAreCleared()
	{
		// three stages cleared (the first level costs three)
		GameHost host = TestHost.ToMainMenu(out StringWriter log, clears: new[] { "Q1_001", "Q1_002", "Q1_003" });
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		host.Press("I");
		host.Frames(5);
		host.Press("L");
		// The level rises as soon as L confirms, before any animation event runs.
		Assert.Equal(1, Singleton<GameData>.Instance.CommonData.getHouseLv());
		// the stamp animation's "Finish" event, then the opening furniture's end
		host.Execute("call RewardIcon_0.PS_RewardIcon.execute Finish");
		host.Frames(2);
		// Once Finish has run and two frames have passed, the menu is in LEVEL_UP and the new
		// furniture piece Furniture_13 is on screen.
		Assert.Equal("LEVEL_UP", TestHost.Get(menu, "ePhase").ToString());
		Assert.Contains("Furniture_13", host.Show());
		host.Execute("call Furniture_13.PS_RoomParts.onEndOpenAnim");
		host.Frames(2);
		// The furniture's open-animation end is the step that returns the menu to play.
		Assert.True(menu.IS_PLAY);

		// A second host on the same install folder, with default options, loads the save again. A
		// level of 1 after 120 frames shows the level was kept in that folder.
		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(1, Singleton<GameData>.Instance.CommonData.getHouseLv());
	}

	[Fact]
	public void TheFirstRunTutorialIsSkippedItsClosingTextsEndItAndTheEndIsSaved()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log, endTutorial: false);
		Assert.NotNull(Object.FindObjectOfType<PS_MainMenuTutorial>());
		// the untitled welcome step reads the empty label: an empty title, not a missing label's "[NG]"
		Assert.DoesNotContain("[NG]", host.Show());
		host.Frames(10);
		// Tab during the tutorial asks whether to skip it. Confirming with L reloads the main
		// menu, and the two waits watch the MainMenu disappear and then come back in play.
		host.Press("Tab");
		host.Frames(5);
		Assert.Contains("[window] Win_TutorialSkip opened", log.ToString());
		host.Press("L");
		TestHost.FramesUntil(host, () => Object.FindObjectOfType<MainMenu>() == null, 600);
		TestHost.FramesUntil(host, () => Object.FindObjectOfType<MainMenu>() != null && Object.FindObjectOfType<MainMenu>().IS_PLAY, 600);
		// Skipping does not set the end flag: the reloaded menu has the tutorial unfinished and at
		// CLOSING_TEXT_1.
		Assert.False(Singleton<GameData>.Instance.CommonData.isEndTutorial());
		host.Frames(2);
		Assert.Equal(PS_MainMenuTutorial.E_STEP.CLOSING_TEXT_1, TestHost.Get(Object.FindObjectOfType<PS_MainMenuTutorial>(), "step"));
		// Each round is one L and sixty frames, for at most 20 rounds, and the end flag must be
		// set by then.
		for (int i = 0; i < 20 && !Singleton<GameData>.Instance.CommonData.isEndTutorial(); i++) { host.Press("L"); host.Frames(60); }
		Assert.True(Singleton<GameData>.Instance.CommonData.isEndTutorial());

		// A new host on the same folder, again without endTutorial, shows no tutorial object. This
		// proves the end flag was saved.
		GameHost again = TestHost.ToMainMenu(out log, endTutorial: false, install: host.InstallFolder);
		Assert.Null(Object.FindObjectOfType<PS_MainMenuTutorial>());
	}

	[Fact]
	public void TheAllClearAwardShowsDuringTheFirstRunTutorial()
	{
		// allClear sets READY_MSG before L is pressed, and the award window opens even though the
		// tutorial has not ended.
		GameHost host = TestHost.ToMainMenu(out StringWriter log, endTutorial: false, allClear: true);
		Assert.True(Object.FindObjectOfType<MainMenu>().IS_PLAY);
		Assert.Contains("[window] Win_AllClearMsg opened", log.ToString());
	}

	[Fact]
	public void TheRoomShowsTheCompanionFirstAndEachOtherCharacterOnce()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		// charaList, read by reflection, holds the walking characters in their order, and the
		// first is checked against the selected character.
		List<PS_WalkChara> walkers = (List<PS_WalkChara>)TestHost.Get(Object.FindObjectOfType<PS_RoomCharaArrangement>(), "charaList");
		GameDef.E_CHARA[] shown = walkers.Select(w => (GameDef.E_CHARA)TestHost.Get(w, "charaType")).ToArray();
		Assert.Equal(Singleton<GameData>.Instance.CommonData.getSelectCharacter(), shown[0]);
		// The test asserts six distinct character types, not the length of the list.
		Assert.Equal(6, shown.Distinct().Count());
		// each one dressed in its own head
		for (int i = 0; i < walkers.Count; i++)
		{
			// Reaches the head part's resolver through two private fields, headParts and then
			// resolver.
			SpriteResolver head = (SpriteResolver)TestHost.Get(TestHost.Get(walkers[i].GetComponent<PS_Costume>(), "headParts"), "resolver");
			// The expected prefix is Head_ followed by the enum name with only its first letter in
			// upper case; for example, a name XYZ gives Head_Xyz.
			Assert.StartsWith("Head_" + shown[i].ToString().Substring(0, 1) + shown[i].ToString().Substring(1).ToLower(), head.GetComponent<SpriteRenderer>().sprite.name);
		}
	}

	[Fact]
	public void TheSteamDeckSettingsFadeOutAtOnceLikeTheOtherSettings()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("MainMenu.changeScene", "SETTING_MENU_STEAMDECK", "false");
		// The phase is checked right after the call, with no frame run, so the fade-out must start
		// at once.
		Assert.Equal("FADE_OUT", TestHost.Get(Object.FindObjectOfType<MainMenu>(), "ePhase").ToString());
		// The Steam Deck settings load from their own scene path, and their root is also named
		// SettingMenu.
		TestHost.FramesUntil(host, () => Singleton<GS_SceneMng>.Instance.getActiveSceneName() == "Scene/SettingMenuSteamDeck", 600);
		host.Frames(5);
		Assert.True(TestHost.SceneIs("SettingMenu"));
	}
}

// Stage select and puzzle play: from the main menu's room buttons to a saved clear, through the scene and prefab
// content the host applies.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	/// <summary>Main menu -> Btn_StageSelect (the first room button) -> the stage select, taking input.</summary>
	static GameHost ToStageSelect(out StringWriter log, string[] clears = null, string install = null, bool endTutorial = true)
	{
		GameHost host = TestHost.ToMainMenu(out log, endTutorial, clears, install);
		host.Press("L");
		TestHost.FramesUntil(host, () => UnityEngine.Object.FindObjectOfType<StageSelect>() != null && UnityEngine.Object.FindObjectOfType<StageSelect>().IsPlayPhase, 600);
		return host;
	}

	/// <summary>Main menu -> Btn_StageSelectSp (the second room button) -> the special stages, taking input.</summary>
	static GameHost ToStageSelectSp(out StringWriter log, string install = null)
	{
		GameHost host = TestHost.ToMainMenu(out log, true, null, install);
		host.Press("D"); host.Frame();
		host.Press("L");
		TestHost.FramesUntil(host, () => UnityEngine.Object.FindObjectOfType<StageSelectSp>() != null && UnityEngine.Object.FindObjectOfType<StageSelectSp>().IsPlayPhase, 600);
		return host;
	}

	/// <summary>The stage select, the given keys to a stage, L: the puzzle, its start cut-in ended.</summary>
	static GameHost ToPuzzle(out StringWriter log, string[] keys = null, string[] clears = null, string install = null)
	{
		GameHost host = ToStageSelect(out log, clears, install);
		return Play(host, keys);
	}

	static GameHost Play(GameHost host, params string[] keys)
	{
		foreach (string key in keys ?? new string[0]) { host.Press(key); host.Frames(key == "U" || key == "O" ? 90 : 1); }
		host.Press("L");
		TestHost.FramesUntil(host, () => SingletonMono<PS_GameMng>.Instance != null && SingletonMono<PS_GameMng>.Instance.IsStartGame, 900);
		host.Frames(30);
		return host;
	}

	/// <summary>Starts again on the same install folder, up to the loaded save.</summary>
	static void Restart(GameHost host)
	{
		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
	}

	static int[][] Board(string stageId)
	{
		return File.ReadAllText(Path.Combine(EngineAssets.DataFolder, stageId + ".txt")).Split('\n')
			.Select(r => r.Split(',').Select(int.Parse).ToArray()).ToArray();
	}

	/// <summary>Walks the cursor row by row from the top left, pressing the key on every cell the pick chooses.</summary>
	static void Stroke(GameHost host, int[][] board, Func<int, int, bool> pick, string key)
	{
		for (int r = 0; r < board.Length; r++)
		{
			for (int c = 0; c < board[r].Length; c++)
			{
				if (pick(r, c)) { host.Press(key); host.Frame(); }
				if (c < board[r].Length - 1) { host.Press("D"); host.Frame(); }
			}
			for (int c = 1; c < board[r].Length; c++) { host.Press("A"); host.Frame(); }
			if (r < board.Length - 1) { host.Press("S"); host.Frame(); }
		}
		for (int r = 1; r < board.Length; r++) { host.Press("W"); host.Frame(); }
	}

	static PS_Stage Stage() { return SingletonMono<PS_GameMng>.Instance.GetComponentInChildren<PS_Stage>(); }

	static PS_Block Cell(int row, int col) { return Stage().GetComponentsInChildren<PS_Block>().Single(b => b.name == "Block_" + row + "_" + col); }

	/// <summary>The end of a cell's animation clip (its animation event).</summary>
	static void EndCellAnim(int row, int col) { Cell(row, col).GetComponentInChildren<PS_BlockAnim>().onEndNoneAnim(); }

	static int[] Runs(int[] line)
	{
		int[] runs = string.Join("", line).Split('0').Where(r => r.Length > 0).Select(r => r.Length).ToArray();
		return runs.Length == 0 ? new[] { 0 } : runs;
	}

	static int[] Clues(PS_Line line) { return line.GetComponentsInChildren<PS_HintNum>().Select(h => h.Num).ToArray(); }

	static string StageIdShown(GameHost host)
	{
		return StageIdShownIn(host.Show());
	}

	/// <summary>The stage id the special stages' open tab shows (each tab has its own info panel).</summary>
	static string SpStageIdShown(GameHost host)
	{
		string screen = host.Show();
		int tab = UnityEngine.Object.FindObjectOfType<StageSelectSp>().CurrentTab;
		return StageIdShownIn(screen.Substring(screen.IndexOf("  StageListSp_" + (tab + 1) + "\n")));
	}

	static string StageIdShownIn(string screen)
	{
		return screen.Split('\n').First(l => l.Contains("txtStageId:")).Split('"')[1];
	}

	static void PaintPicture(GameHost host, string stageId)
	{
		int[][] board = Board(stageId);
		Stroke(host, board, (r, c) => board[r][c] == 1, "L");
	}

	/// <summary>The clear cut-in's clip events, then the result page's Btn_Next (A) and each reward window's button (A).</summary>
	static void ThroughTheResult(GameHost host)
	{
		host.Frames(240);
		host.Execute("call PS_ClearAnim.playResultSe");
		host.Execute("call PS_ClearAnim.onAnimFinish");
		host.Frames(120);
		for (int n = 0; n < 8 && UnityEngine.Object.FindObjectOfType<Puzzle_Result>() != null; n++) { host.Press("L"); host.Frames(60); }
		host.Frames(200);
	}

	/// <summary>The tutorial puzzle (Q0_001) played through its steps: text steps go on with L, then the bottom row is painted,
	/// the row above crossed, and the rest of the picture painted.</summary>
	internal static void ClearTheTutorialPuzzle(GameHost host)
	{
		TestHost.FramesUntil(host, () => SingletonMono<PS_GameMng>.Instance != null && SingletonMono<PS_GameMng>.Instance.IsStartGame, 900);
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsTutorial);
		PS_PuzzleTutorial tutorial = SingletonMono<PS_GameMng>.Instance.tutorial;
		host.Frames(60);
		// text steps go on with L; the first paint step paints the bottom row
		for (int n = 0; n < 5 && tutorial.getCurrentStep().Type == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY; n++) { host.Press("L"); host.Frames(40); }
		Assert.Equal("Step_2", tutorial.getCurrentStep().name);
		foreach (string key in new[] { "L", "D", "L", "D", "L", "D", "L", "D", "L" }) { host.Press(key); host.Frame(); }
		host.Frames(40);
		for (int n = 0; n < 5 && tutorial.getCurrentStep().Type == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY; n++) { host.Press("L"); host.Frames(40); }
		// the cross step: the two blanks of the row above
		Assert.Equal("Step_4", tutorial.getCurrentStep().name);
		foreach (string key in new[] { "D", "D", "K", "D", "K" }) { host.Press(key); host.Frame(); }
		host.Frames(40);
		for (int n = 0; n < 5 && tutorial.getCurrentStep().Type == PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY; n++) { host.Press("L"); host.Frames(40); }
		Assert.Equal("Step_6", tutorial.getCurrentStep().name);
		// the last step starts on row 3: up to the top, then the rest of the picture
		foreach (string key in new[] { "W", "W", "W" }) { host.Press(key); host.Frame(); }
		int[][] board = Board("Q0_001");
		Stroke(host, board, (r, c) => board[r][c] == 1 && Cell(r, c).State != PS_BlockData.E_STATE.PAINT, "L");
	}

	[Fact]
	public void StageSelectMovesTurnsPagesSwitchesTabsShowsTheStageAndGoesBack()
	{
		GameHost host = ToStageSelect(out StringWriter log);
		Assert.Equal("Q1_001", StageIdShown(host));
		Assert.Contains("txtStageSize: \"5×5\"", host.Show());
		host.Press("D"); host.Frame();
		Assert.Equal("Q1_002", StageIdShown(host));
		host.Press("U"); host.Frames(90);
		Assert.Equal("Q1_017", StageIdShown(host));
		host.Press("O"); host.Frames(60);
		Assert.Equal(GameDef.E_STAGE.RIN, Singleton<GameData>.Instance.LastSelectedStageCharaType);
		Assert.Equal("Q2_001", StageIdShown(host));
		host.Press("K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("MainMenu"), 600);
		Assert.True(TestHost.SceneIs("MainMenu"));
		// the stage select's character went back to the pool (on Boot), hidden
		Transform[] pooled = SingletonMono<GS_ObjectPool>.Instance.transform.Cast<Transform>().Where(t => t.name.StartsWith("Chara_")).ToArray();
		Assert.NotEmpty(pooled);
		Assert.All(pooled, t => Assert.False(t.gameObject.activeSelf));
	}

	[Fact]
	public void ConfirmOnAStageOpensItsPuzzleWithTheCluesWorkedOutFromTheBoard()
	{
		GameHost host = ToPuzzle(out StringWriter log, new[] { "O", "D", "D", "D", "D" });
		Assert.Equal("Q2_005", Singleton<GameData>.Instance.CommonData.getLastPlay());
		int[][] board = Board("Q2_005");
		for (int i = 0; i < board.Length; i++)
		{
			Assert.Equal(Runs(board[i]), Clues(Stage().getLine(true, i)));
			Assert.Equal(Runs(board.Select(r => r[i]).ToArray()), Clues(Stage().getLine(false, i)));
		}
		Assert.Contains("[HintNum_" + Runs(board[0])[0] + "]", host.Show());
	}

	[Fact]
	public void PaintingThePictureLeadsThroughTheResultAndRewardsBackToTheStageSelectAndIsSaved()
	{
		GameHost host = ToPuzzle(out StringWriter log);
		host.Frames(120);
		PaintPicture(host, "Q1_001");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		ThroughTheResult(host);
		Assert.Contains("[window] Win_CheckTreasure opened", log.ToString());
		Assert.Contains("[window] Win_GetItem opened", log.ToString());
		Assert.True(TestHost.SceneIs("StageSelect"));
		Assert.Equal(PS_BtnStage.E_STATE.CLEAR, Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelect>().GetComponentsInChildren<PS_BtnStage>(true).Single(b => b.StageId == "Q1_001").State);

		Restart(host);
		U_STAGE saved = Singleton<GameData>.Instance.StageData.getStageData("Q1_001");
		Assert.Equal(1, saved.IS_CLEAR);
		Assert.Equal(1, saved.MISSION_MISS);
		Assert.Equal(1, saved.NO_HINT);
		Assert.InRange(saved.BEST_TIME, 2, 10);
		Assert.True(Singleton<GameData>.Instance.CostumeData.hasCostume("Head_001"));
		// a drawn colour variant comes only with its character block's first design (Kaito's block is the last)
		Assert.Equal("Furniture_03_41", Singleton<GameData>.Instance.FurnitureData.getDefaultDesignId("Furniture_03_45"));
		Assert.Equal("Furniture_03_09", Singleton<GameData>.Instance.FurnitureData.getDefaultDesignId("Furniture_03_12"));
	}

	[Fact]
	public void TheBestTimeShowsOnlyForAClearedStage()
	{
		GameHost host = ToStageSelect(out StringWriter log, new[] { "Q1_002" });
		Assert.Contains("txtBestTime: \"--:--:--\"", host.Show());
		Singleton<GameData>.Instance.StageData.getStageData("Q1_002").BEST_TIME = 75;
		host.Press("D"); host.Frame();
		Assert.Contains("txtBestTime: \"00:01:15\"", host.Show());
	}

	[Fact]
	public void AWrongPaintCountsAMissAndLocksTheCell()
	{
		GameHost host = ToPuzzle(out StringWriter log);
		host.Press("L"); host.Frame();
		Assert.Equal(1, Stage().MissCount);
		Assert.Equal(PS_BlockData.E_STATE.MISS, Cell(0, 0).State);
		EndCellAnim(0, 0);
		host.Press("K"); host.Frame();
		host.Press("L"); host.Frame();
		Assert.Equal(1, Stage().MissCount);
		Assert.Equal(PS_BlockData.E_STATE.MISS, Cell(0, 0).State);
	}

	[Fact]
	public void CrossAndMarkToggleACell()
	{
		GameHost host = ToPuzzle(out StringWriter log);
		host.Press("K"); host.Frame();
		Assert.Equal(PS_BlockData.E_STATE.CROSS, Cell(0, 0).State);
		EndCellAnim(0, 0);
		host.Press("K"); host.Frame();
		Assert.Equal(PS_BlockData.E_STATE.NONE, Cell(0, 0).State);
		host.Press("D"); host.Frame(); host.Press("D"); host.Frame();
		host.Press("I"); host.Frame();
		Assert.Equal(PS_BlockData.E_STATE.TMP_PAINT, Cell(0, 2).State);
		EndCellAnim(0, 2);
		host.Press("L"); host.Frame();
		Assert.Equal(PS_BlockData.E_STATE.PAINT, Cell(0, 2).State);
		Assert.Equal(0, Stage().MissCount);
	}

	/// <summary>Pause (Enter), then S n times to its button and L.</summary>
	static void PauseChoose(GameHost host, int button)
	{
		host.Press("Enter"); host.Frames(60);
		for (int i = 0; i < button; i++) { host.Press("S"); host.Frames(5); }
		host.Press("L"); host.Frames(30);
	}

	[Fact]
	public void SuspendSavesTheBoardWhichChoosingTheStageAgainRestores()
	{
		GameHost host = ToPuzzle(out StringWriter log);
		host.Press("D"); host.Frame(); host.Press("D"); host.Frame();
		host.Press("L"); host.Frame();
		host.Press("S"); host.Frame();
		host.Press("K"); host.Frame();
		PauseChoose(host, 2);
		TestHost.FramesUntil(host, () => TestHost.SceneIs("StageSelect"), 600);
		Assert.Contains("[window] Win_Pause opened", log.ToString());
		Assert.True(TestHost.SceneIs("StageSelect"));

		host.Frames(60);
		Play(host);
		U_SUSPEND saved = Singleton<GameData>.Instance.SuspendData.getSuspendData("Q1_001");
		Assert.Equal("00100" + "00300" + "000000000000000", saved.PUZZLE_STATE);
		Assert.Equal(3, saved.HINT_COUNT);
		Assert.Equal(0, saved.MISS_COUNT);
		Assert.Equal(PS_BlockData.E_STATE.PAINT, Cell(0, 2).State);
		Assert.Equal(PS_BlockData.E_STATE.CROSS, Cell(1, 2).State);
	}

	[Fact]
	public void PauseResumesRetriesThroughTheConfirmAndQuitsToTheStageSelect()
	{
		GameHost host = ToPuzzle(out StringWriter log);
		host.Press("D"); host.Frame(); host.Press("D"); host.Frame();
		// resume: the window closes and the board takes input again
		PauseChoose(host, 0);
		Assert.False(Singleton<GS_WindowMng>.Instance.isDrawWindow());
		host.Press("L"); host.Frame();
		Assert.Equal(PS_BlockData.E_STATE.PAINT, Cell(0, 2).State);

		// retry asks first: cancel on the confirm (its second button) goes back to the pause, confirm reloads a fresh board
		PauseChoose(host, 1);
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		host.Frames(30);
		host.Press("K"); host.Frames(30);
		Assert.Contains("[window] Win_Confirm closed", log.ToString());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Win_Pause>());
		host.Press("L"); host.Frames(60);
		host.Press("L");
		TestHost.FramesUntil(host, () => log.ToString().Split("[scene] Puzzle").Length - 1 == 2 && SingletonMono<PS_GameMng>.Instance.IsStartGame, 900);
		Assert.Equal(PS_BlockData.E_STATE.NONE, Cell(0, 2).State);
		Assert.False(Singleton<GS_WindowMng>.Instance.isDrawWindow());

		// quit after its confirm
		host.Frames(30);
		PauseChoose(host, 3);
		host.Frames(30);
		host.Press("L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("StageSelect"), 600);
		Assert.True(TestHost.SceneIs("StageSelect"));
	}

	[Fact]
	public void HintFromTheHintWindowRevealsALine()
	{
		GameHost host = ToPuzzle(out StringWriter log);
		host.Press("J"); host.Frames(30);
		Assert.Contains("[window] Win_UseHint opened", log.ToString());
		host.Press("L"); host.Frames(60);
		Assert.Equal(2, Stage().RemainingHints);
		Assert.Contains(Enumerable.Range(0, 10), i => Stage().getLine(i < 5, i % 5).IsComplete);
	}

	[Fact]
	public void AssistToggleFlipsTheModeAndShowsItsGuideOnce()
	{
		GameHost host = ToStageSelect(out StringWriter log);
		bool before = Singleton<GameData>.Instance.SettingData.isAssistModeOn();
		host.Press("J"); host.Frames(30);
		Assert.Equal(!before, Singleton<GameData>.Instance.SettingData.isAssistModeOn());
		Assert.Contains("[window] Win_GuideAssist opened", log.ToString());
		host.Press("L"); host.Frames(30);
		Assert.Contains("[window] Win_GuideAssist closed", log.ToString());

		Restart(host);
		Assert.True(Singleton<GameData>.Instance.CommonData.isCheckedGuideAssist());
	}

	[Fact]
	public void ClearingACharactersLastStageGivesItsIllustrationAndTheStageSelectShowsTheNotice()
	{
		// a save in which 59 of Miku's 60 stages are cleared; the last is on the fourth page's bottom right
		string[] clears = Enumerable.Range(1, 59).Select(n => "Q1_" + n.ToString("000")).ToArray();
		GameHost host = ToPuzzle(out StringWriter log, new[] { "U", "U", "U", "D", "D", "D", "D", "S", "S" }, clears);
		Assert.Equal("Q1_060", Singleton<GameData>.Instance.CommonData.getLastPlay());
		PaintPicture(host, "Q1_060");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsGetCharaIllust);
		Assert.True(Singleton<GameData>.Instance.IllustSaveData.isGet("CharaIllust_1"));
		ThroughTheResult(host);
		Assert.Contains("[window] Win_CharaClearMsg opened", log.ToString());
		host.Press("L"); host.Frames(30);
		Assert.Equal(CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR, Singleton<GameData>.Instance.CommonData.getCharaClearState(GameDef.E_STAGE.MIKU));
	}

	[Fact]
	public void SpStagesSwitchTabsAndAStageIsPlayedToItsClearAndSaved()
	{
		GameHost host = ToStageSelectSp(out StringWriter log);
		Assert.Equal(GameDef.E_STAGE.SP, Singleton<GameData>.Instance.LastSelectedStageCharaType);
		Assert.Equal("SP1_001", SpStageIdShown(host));
		host.Press("O"); host.Frames(60);
		Assert.Equal("SP2_001", SpStageIdShown(host));
		host.Press("Q"); host.Frames(60);
		host.Press("D"); host.Frame();
		Assert.Equal("SP1_002", SpStageIdShown(host));
		Play(host);
		Assert.Equal("SP1_002", Singleton<GameData>.Instance.CommonData.getLastPlay());
		PaintPicture(host, "SP1_002");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		ThroughTheResult(host);
		Assert.True(TestHost.SceneIs("StageSelectSp"));

		Restart(host);
		Assert.Equal(1, Singleton<GameData>.Instance.StageData.getStageData("SP1_002").IS_CLEAR);
	}

	[Fact]
	public void ClearingTheLastSpStageShowsItsIllustrationThenTheSpSelectsAllClearMessage()
	{
		// a save in which every special stage (seven pages of 25) is cleared but SP1_025, the first tab's last
		string[] clears = Enumerable.Range(1, 7).SelectMany(p => Enumerable.Range(1, 25).Where(n => p != 1 || n != 25).Select(n => "SP" + p + "_" + n.ToString("000"))).ToArray();
		GameHost host = TestHost.ToMainMenu(out StringWriter log, true, clears);
		host.Press("D"); host.Frame();
		host.Press("L");
		TestHost.FramesUntil(host, () => UnityEngine.Object.FindObjectOfType<StageSelectSp>() != null && UnityEngine.Object.FindObjectOfType<StageSelectSp>().IsPlayPhase, 600);
		// the page's buttons follow one another: right 24 times
		Play(host, Enumerable.Repeat("D", 24).ToArray());
		Assert.Equal("SP1_025", Singleton<GameData>.Instance.CommonData.getLastPlay());
		PaintPicture(host, "SP1_025");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsCompleteIllustThisTime);
		host.Frames(240);
		host.Execute("call PS_ClearAnim.playResultSe");
		host.Execute("call PS_ClearAnim.onAnimFinish");
		host.Frames(120);
		// Btn_Next, then each reward window's button, up to the illustration page
		for (int n = 0; n < 6 && (UnityEngine.Object.FindObjectOfType<Puzzle_Illust>() == null || Singleton<GS_WindowMng>.Instance.isDrawWindow()); n++) { host.Press("L"); host.Frames(60); }
		// the page takes input once its clip's Finish event has run: A shows the illustration's window, A closes it, A is Btn_Next
		host.Execute("call Puzzle_Illust.execute Finish");
		foreach (int n in Enumerable.Range(0, 3)) { host.Press("L"); host.Frames(60); }
		Assert.Contains("[window] Win_GetItemSp closed", log.ToString());
		TestHost.FramesUntil(host, () => log.ToString().Contains("[window] Win_SpAllClearMsg opened"), 600);
		Assert.True(TestHost.SceneIs("StageSelectSp"));
		host.Frames(30);
		host.Press("L"); host.Frames(30);
		Assert.False(Singleton<GS_WindowMng>.Instance.isDrawWindow());

		Restart(host);
		Assert.Equal(CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR, Singleton<GameData>.Instance.CommonData.getSpAllClearState());
		Assert.True(Singleton<GameData>.Instance.IllustSaveData.isGet("Illust_SP1"));
	}

	[Fact]
	public void TheFirstVisitTutorialLeadsToTheTutorialPuzzleWhoseClearIsNotSaved()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log, false);
		for (int n = 0; n < 40 && !log.ToString().Contains("[scene] Puzzle"); n++) { host.Press("L"); host.Frames(60); }
		Assert.Contains("[scene] StageSelect", log.ToString());
		Assert.Equal("Q0_001", Singleton<GameData>.Instance.CommonData.getLastPlay());
		ClearTheTutorialPuzzle(host);
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		Assert.Equal(1, SingletonMono<PS_GameMng>.Instance.CurrentScore.IS_CLEAR);

		Restart(host);
		Assert.Equal(0, Singleton<GameData>.Instance.StageData.getStageData("Q0_001").IS_CLEAR);
	}
}

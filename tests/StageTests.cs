// Stage select and puzzle play: from the stage select to a saved clear.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
	// ---- what a scene or prefab would hold, set as the inspector does
	static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(field);
	}

	static GameObject Prefab(string key) { return (GameObject)EngineAssets.Load(key, typeof(GameObject)); }

	/// <summary>The character prefabs hold their hidden-part patterns (one per CostumeTable pattern value).</summary>
	static void CharaPrefabs()
	{
		foreach (string key in new[] { "Chara_Miku", "Chara_Rin", "Chara_Len", "Chara_Luka", "Chara_Meiko", "Chara_Kaito" })
		{
			GameObject chara = (GameObject)EngineAssets.Load(key, typeof(UnityEngine.Object));
			PS_PartsController parts = chara.GetComponent<PS_PartsController>();
			PS_PartsController.HiddenPattern[] patterns = new PS_PartsController.HiddenPattern[3];
			for (int i = 0; i < patterns.Length; i++)
			{
				patterns[i] = new PS_PartsController.HiddenPattern();
				Set(patterns[i], "pattern", new PS_PartsController.HiddenParts[0]);
			}
			Set(parts, "pattern", patterns);
		}
	}

	/// <summary>The puzzle scene holds its game manager and cut-in controller.</summary>
	static void PuzzleScene()
	{
		GameObject puzzle = Prefab("Scene/Puzzle");
		PS_GameMng mng = new GameObject("GameMng").AddComponent<PS_GameMng>();
		mng.transform.SetParent(puzzle.transform);
		Set(mng.GetComponentInChildren<PS_SceneBgmController>(true), "eScene", Conf_Game.E_SCENE.PUZZLE);
		// the tutorial puzzle: one painting step over the whole 5x5 board, checked on its bottom row
		GameObject tutorial = EngineLoop.CreatePrefab("PuzzleTutorial");
		PS_PuzzleTutorialStep step = new GameObject("Step_Paint").AddComponent<PS_PuzzleTutorialStep>();
		step.transform.SetParent(tutorial.transform);
		step.tutorialType = PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT;
		Set(step, "maxIdx", new Vector2Int(5, 5));
		Set(step, "cursorMove", PS_PuzzleTutorialStep.E_CURSOR_MOVE.ONLY_X);
		Set(step, "startIdxY", 4);
		Set(tutorial.AddComponent<PS_PuzzleTutorial>(), "steps", new[] { step });
		Set(mng, "prefTutorial", tutorial);
		// a cell's animator is off while the cell is idle
		((GameObject)EngineAssets.Load("Pref_Block", typeof(UnityEngine.Object))).GetComponentInChildren<Animator>(true).enabled = false;
		new GameObject("Cutin").AddComponent<PS_CutinController>().transform.SetParent(puzzle.transform);
	}

	/// <summary>The result page holds its three new-mission marks and, on its root, the reward drawer the reward
	/// windows find; the reward window holds one panel per reward kind.</summary>
	static void ResultPage()
	{
		GameObject page = (GameObject)EngineAssets.Load("Puzzle_Result", typeof(UnityEngine.Object));
		Set(page.GetComponent<Puzzle_Result>(), "missionNewIcons", Enumerable.Range(1, 3).Select(n => Child(page, "NewIcon_" + n).AddComponent<Image>()).ToArray());
		Set(page.GetComponent<Puzzle_Result>(), "reward", page.GetComponent<PS_ResultReward>());
		GameObject win = (GameObject)EngineAssets.Load("Win_GetItem", typeof(UnityEngine.Object));
		Set(win.GetComponent<Win_GetItem>(), "menuUis", new[] { "Costume", "Furniture", "Music", "Illust" }.Select(n => Child(win, n)).ToArray());
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	static GameHost ToPuzzle(string stageId, out StringWriter log, string install = null, GameDef.E_STAGE chara = GameDef.E_STAGE.MIKU)
	{
		log = new StringWriter();
		GameHost host = install == null ? TestHost.Start(out log) : GameHost.Start(new HostOptions { InstallFolder = install }, log);
		CharaPrefabs();
		PuzzleScene();
		host.Frames(400);
		Singleton<GameData>.Instance.CommonData.setEndTutorial(true);
		Singleton<GameData>.Instance.CommonData.setLastPlay(stageId);
		Singleton<GameData>.Instance.LastSelectedStageCharaType = chara;
		if (chara == GameDef.E_STAGE.SP) Singleton<GameData>.Instance.CommonData.setLastPlaySpData(0, stageId);
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.PUZZLE);
		AfterPuzzleDefaultPage(host);
		return host;
	}

	/// <summary>The puzzle page draws and the start cut-in ends.</summary>
	static void AfterPuzzleDefaultPage(GameHost host)
	{
		host.Frames(330);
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

	[Fact]
	public void CluesAreWorkedOutFromTheBoard()
	{
		ToPuzzle("Q1_005", out StringWriter log);
		int[][] board = Board("Q1_005");
		for (int i = 0; i < board.Length; i++)
		{
			Assert.Equal(Runs(board[i]), Clues(Stage().getLine(true, i)));
			Assert.Equal(Runs(board.Select(r => r[i]).ToArray()), Clues(Stage().getLine(false, i)));
		}
	}

	[Fact]
	public void PaintingThePictureClearsTheStageAndTheClearIsInTheSaveAfterARestart()
	{
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
		host.Frames(120);
		int[][] board = Board("Q1_001");
		Stroke(host, board, (r, c) => board[r][c] == 1, "L");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		U_STAGE saved = Singleton<GameData>.Instance.StageData.getStageData("Q1_001");
		Assert.Equal(1, saved.IS_CLEAR);
		Assert.Equal(1, saved.MISSION_MISS);
		Assert.Equal(1, saved.NO_HINT);
		Assert.InRange(saved.BEST_TIME, 2, 10);
		Assert.True(Singleton<GameData>.Instance.CostumeData.hasCostume("Head_001"));
	}

	[Fact]
	public void TheClearLeadsThroughTheResultAndItsRewardWindowsBackToTheStageSelectAndIsSaved()
	{
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
		StageSelectScene();
		ResultPage();
		int[][] board = Board("Q1_001");
		Stroke(host, board, (r, c) => board[r][c] == 1, "L");
		host.Frames(240);
		// the clear clip's events, then Btn_Next's onClick (A invokes the selected button)
		host.Call("PS_ClearAnim.playResultSe");
		host.Call("PS_ClearAnim.onAnimFinish");
		host.Frames(60);
		host.Call("Puzzle_Result.onClick", "Btn_Next");
		host.Frames(60);
		string[] furniture = UnityEngine.Object.FindObjectOfType<PS_ResultReward>().HitFurnitures.ToArray();
		Assert.NotEmpty(furniture);
		// each pop-up's button calls its onClick; the page opens the next reward when the window has gone
		Assert.Contains("[window] Win_CheckTreasure opened", log.ToString());
		host.Call("Win_CheckTreasure.onClick", "1");
		foreach (Win_GetItem.E_REWARD_TYPE reward in new[] { Win_GetItem.E_REWARD_TYPE.COSTUME, Win_GetItem.E_REWARD_TYPE.MUSIC })
		{
			host.Frames(60);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Win_GetItem>());
			Assert.Equal(reward, UnityEngine.Object.FindObjectOfType<Puzzle_Result>().RewardType);
			host.Call("Win_GetItem.onClick", "1");
		}
		host.Frames(200);
		Assert.Contains("[scene] StageSelect", log.ToString());
		Assert.Equal(PS_BtnStage.E_STATE.CLEAR, Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelect>().GetComponentsInChildren<PS_BtnStage>(true).Single(b => b.StageId == "Q1_001").State);

		// the furniture the treasures drew was saved on the way out
		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.All(furniture, id => Assert.True(Singleton<GameData>.Instance.FurnitureData.hasObject(id)));
		// a drawn colour variant comes only with its character block's first design (Kaito's block is the last)
		Assert.Equal("Furniture_03_41", Singleton<GameData>.Instance.FurnitureData.getDefaultDesignId("Furniture_03_45"));
		Assert.Equal("Furniture_03_09", Singleton<GameData>.Instance.FurnitureData.getDefaultDesignId("Furniture_03_12"));
	}

	[Fact]
	public void TheBestTimeShowsOnlyForAClearedStage()
	{
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
		Assert.DoesNotContain("txtBestTime: \"", host.Show());
		Singleton<GameData>.Instance.StageData.updateStageData(new U_STAGE { STAGE_ID = "Q1_002", IS_CLEAR = 1, BEST_TIME = 75 });
		Singleton<GameData>.Instance.saveData();
		host = ToPuzzle("Q1_002", out log, host.InstallFolder);
		Assert.Contains("txtBestTime: \"00:01:15\"", host.Show());
	}

	[Fact]
	public void AWrongPaintCountsAMissAndLocksTheCell()
	{
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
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
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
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

	[Fact]
	public void PauseOpensAndSuspendSavesTheBoardWhichReentryRestores()
	{
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
		host.Press("D"); host.Frame(); host.Press("D"); host.Frame();
		host.Press("L"); host.Frame();
		host.Press("S"); host.Frame();
		host.Press("K"); host.Frame();
		host.Press("Enter"); host.Frames(30);
		Assert.Contains("[window] Win_Pause opened", log.ToString());
		// the pause window's third button (PLACE_2) suspends
		host.Call("Win_Pause.onClick", "2");
		host.Frames(150);
		Assert.Contains("[scene] StageSelect", log.ToString());

		GameHost again = ToPuzzle("Q1_001", out StringWriter log2, host.InstallFolder);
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
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
		StageSelectScene();
		host.Press("D"); host.Frame(); host.Press("D"); host.Frame();
		// CLOSE resumes: the window closes and the board takes input again
		host.Press("Enter"); host.Frames(30);
		host.Call("Win_Pause.onClick", "0");
		host.Frames(30);
		Assert.False(Singleton<GS_WindowMng>.Instance.isDrawWindow());
		host.Press("L"); host.Frame();
		Assert.Equal(PS_BlockData.E_STATE.PAINT, Cell(0, 2).State);

		// PLACE_1 asks first: the confirm's second button goes back to the pause, its first reloads a fresh board
		host.Press("Enter"); host.Frames(30);
		host.Call("Win_Pause.onClick", "1");
		host.Frames(30);
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		host.Call("Win_Confirm.onClick", "2");
		host.Frames(30);
		Assert.Contains("[window] Win_Confirm closed", log.ToString());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Win_Pause>());
		host.Call("Win_Pause.onClick", "1");
		host.Frames(30);
		host.Call("Win_Confirm.onClick", "1");
		AfterPuzzleDefaultPage(host);
		Assert.Equal(2, log.ToString().Split("[scene] Puzzle").Length - 1);
		Assert.Equal(PS_BlockData.E_STATE.NONE, Cell(0, 2).State);
		Assert.False(Singleton<GS_WindowMng>.Instance.isDrawWindow());

		// PLACE_3 quits after its confirm
		host.Press("Enter"); host.Frames(30);
		host.Call("Win_Pause.onClick", "3");
		host.Frames(30);
		host.Call("Win_Confirm.onClick", "1");
		host.Frames(150);
		Assert.Contains("[scene] StageSelect", log.ToString());
	}

	[Fact]
	public void HintFromTheHintWindowRevealsALine()
	{
		GameHost host = ToPuzzle("Q1_001", out StringWriter log);
		host.Press("J"); host.Frames(30);
		Assert.Contains("[window] Win_UseHint opened", log.ToString());
		host.Call("Win_UseHint.onClick", "1");
		host.Frames(60);
		Assert.Equal(2, Stage().RemainingHints);
		Assert.Contains(Enumerable.Range(0, 10), i => Stage().getLine(i < 5, i % 5).IsComplete);
	}

	/// <summary>The stage select scene holds one list per character (three rows of five buttons a page).</summary>
	static void StageSelectScene()
	{
		StageSelect scene = Prefab("Scene/StageSelect").GetComponent<StageSelect>();
		PS_StageList[] lists = new PS_StageList[6];
		for (int i = 0; i < lists.Length; i++)
		{
			lists[i] = new GameObject("StageList_" + (i + 1)).AddComponent<PS_StageList>();
			lists[i].transform.SetParent(scene.transform);
			Set(lists[i], "charaType", (GameDef.E_STAGE)(i + 1));
			Set(lists[i], "rowCount", 3);
		}
		Set(scene, "stageLists", lists);
		foreach (PS_ClearStamp stamp in scene.GetComponentsInChildren<PS_ClearStamp>(true))
		{
			Set(stamp, "posPattern", new[] { Vector3.zero, new Vector3(4, -4, 0) });
			Set(stamp, "rotPattern", new[] { -15f, 0f, 15f });
		}
		((GameObject)EngineAssets.Load("StageSelect_Page", typeof(UnityEngine.Object))).GetComponent<GridLayoutGroup>().constraintCount = 5;
		// the first-visit tutorial: one character pose per step
		GameObject tutorial = EngineLoop.CreatePrefab("StageSelectTutorial");
		Set(tutorial.AddComponent<PS_StageSelectTutorial>(), "charaPoses", Enumerable.Range(0, 9).Select(n => new PS_TutorialCharaArrangement()).ToArray());
		Set(scene, "prefTutorial", tutorial);
	}

	/// <summary>The SP stage select holds seven lists (Miku..Kaito, Other), each paging a prefab of 25 stage buttons,
	/// a completion icon per tab and the stamp drawn over an owned poster.</summary>
	static void StageSelectSpScene()
	{
		StageSelectSp scene = Prefab("Scene/StageSelectSp").GetComponent<StageSelectSp>();
		GameObject page = EngineLoop.CreatePrefab("StagePageSp");
		System.Collections.Generic.List<PS_BtnStageSp> buttons = new System.Collections.Generic.List<PS_BtnStageSp>();
		for (int i = 0; i < 25; i++)
		{
			GameObject btn = new GameObject("Btn_StageSp_" + i);
			btn.transform.SetParent(page.transform);
			btn.AddComponent<Button>();
			buttons.Add(btn.AddComponent<PS_BtnStageSp>());
		}
		Set(page.AddComponent<PS_StagePageSp>(), "buttons", buttons);
		PS_StageListSp[] tabs = new PS_StageListSp[7];
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i] = new GameObject("StageListSp_" + (i + 1)).AddComponent<PS_StageListSp>();
			tabs[i].transform.SetParent(scene.transform);
			Set(tabs[i], "charaType", (GameDef.E_CHARA)(i + 1));
			Set(tabs[i], "prefPage", page);
		}
		Set(scene, "stageTabs", tabs);
		PS_StageTabController tabIcons = scene.GetComponentInChildren<PS_StageTabController>(true);
		Set(tabIcons, "icons", Enumerable.Range(1, 7).Select(n => Child(tabIcons.gameObject, "TabIcon_" + n).AddComponent<PS_StageTabIcon>()).ToArray());
		foreach (PS_ClearStamp stamp in scene.GetComponentsInChildren<PS_ClearStamp>(true))
		{
			Set(stamp, "posPattern", new[] { Vector3.zero, new Vector3(4, -4, 0) });
			Set(stamp, "rotPattern", new[] { -15f, 0f, 15f });
		}
	}

	static GameHost ToStageSelect(string lastPlay, out StringWriter log, bool tutorialDone = true)
	{
		GameHost host = TestHost.Start(out log);
		CharaPrefabs();
		PuzzleScene();
		StageSelectScene();
		host.Frames(400);
		Singleton<GameData>.Instance.CommonData.setEndTutorial(tutorialDone);
		Singleton<GameData>.Instance.CommonData.setLastPlay(lastPlay);
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.STAGE_SELECT);
		host.Frames(200);
		return host;
	}

	static string StageIdShown(GameHost host)
	{
		return host.Show().Split('\n').First(l => l.Contains("txtStageId:")).Split('"')[1];
	}

	[Fact]
	public void StageSelectMovesTurnsPagesSwitchesTabsAndStartsTheChosenStage()
	{
		GameHost host = ToStageSelect("Q1_001", out StringWriter log);
		Assert.Equal("Q1_001", StageIdShown(host));
		host.Press("D"); host.Frame();
		Assert.Equal("Q1_002", StageIdShown(host));
		host.Press("U"); host.Frames(90);
		Assert.Equal("Q1_017", StageIdShown(host));
		host.Press("O"); host.Frames(60);
		Assert.Equal(GameDef.E_STAGE.RIN, Singleton<GameData>.Instance.LastSelectedStageCharaType);
		Assert.Equal("Q2_001", StageIdShown(host));
		host.Press("L"); host.Frames(200);
		Assert.Contains("[scene] Puzzle", log.ToString());
		Assert.Equal("Q2_001", Singleton<GameData>.Instance.CommonData.getLastPlay());
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsInit);
		Assert.Equal(25, Stage().GetComponentsInChildren<PS_Block>().Length);
	}

	[Fact]
	public void AssistToggleFlipsTheModeAndShowsItsGuideOnce()
	{
		GameHost host = ToStageSelect("Q1_001", out StringWriter log);
		bool before = Singleton<GameData>.Instance.SettingData.isAssistModeOn();
		host.Press("J"); host.Frames(10);
		Assert.Equal(!before, Singleton<GameData>.Instance.SettingData.isAssistModeOn());
		Assert.Contains("[window] Win_GuideAssist opened", log.ToString());

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.True(Singleton<GameData>.Instance.CommonData.isCheckedGuideAssist());
	}

	[Fact]
	public void ClearingACharactersLastStageGivesItsIllustrationAndTheStageSelectShowsTheNotice()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(120);
		// a save in which 59 of Miku's 60 stages are cleared
		for (int n = 1; n < 60; n++)
			Singleton<GameData>.Instance.StageData.updateStageData(new U_STAGE { STAGE_ID = "Q1_" + n.ToString("000"), IS_CLEAR = 1, BEST_TIME = 60 });
		Singleton<GameData>.Instance.saveData();
		host = ToPuzzle("Q1_060", out log, host.InstallFolder);
		int[][] board = Board("Q1_060");
		Stroke(host, board, (r, c) => board[r][c] == 1, "L");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsGetCharaIllust);
		Assert.True(Singleton<GameData>.Instance.IllustSaveData.isGet("CharaIllust_1"));
		Assert.Equal(CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG, Singleton<GameData>.Instance.CommonData.getCharaClearState(GameDef.E_STAGE.MIKU));

		StageSelectScene();
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.STAGE_SELECT);
		host.Frames(200);
		Assert.Contains("[window] Win_CharaClearMsg opened", log.ToString());
		host.Call("Win_CharaClearMsg.onClick", "3");
		host.Frames(30);
		Assert.Equal(CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR, Singleton<GameData>.Instance.CommonData.getCharaClearState(GameDef.E_STAGE.MIKU));
	}

	[Fact]
	public void AnSpStageClearsAndIsSaved()
	{
		GameHost host = ToPuzzle("SP1_001", out StringWriter log, null, GameDef.E_STAGE.SP);
		int[][] board = Board("SP1_001");
		Stroke(host, board, (r, c) => board[r][c] == 1, "L");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(1, Singleton<GameData>.Instance.StageData.getStageData("SP1_001").IS_CLEAR);
	}

	[Fact]
	public void ClearingTheLastSpStageGivesItsIllustrationAndTheSpSelectShowsTheAllClearMessage()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(120);
		// a save in which every SP stage (all seven pages of 25) is cleared but SP1_025
		foreach (int page in Enumerable.Range(1, 7))
			foreach (int n in Enumerable.Range(1, 25).Where(n => page != 1 || n != 25))
				Singleton<GameData>.Instance.StageData.updateStageData(new U_STAGE { STAGE_ID = "SP" + page + "_" + n.ToString("000"), IS_CLEAR = 1, BEST_TIME = 60 });
		Singleton<GameData>.Instance.saveData();
		Assert.Equal(CommonSaveData.E_ALL_CLEAR_STATE.NONE, Singleton<GameData>.Instance.CommonData.getSpAllClearState());
		host = ToPuzzle("SP1_025", out log, host.InstallFolder, GameDef.E_STAGE.SP);
		int[][] board = Board("SP1_025");
		Stroke(host, board, (r, c) => board[r][c] == 1, "L");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		Assert.True(Singleton<GameData>.Instance.IllustSaveData.isGet("Illust_SP1"));
		Assert.Equal(CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG, Singleton<GameData>.Instance.CommonData.getSpAllClearState());

		StageSelectSpScene();
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
		host.Frames(200);
		Assert.Contains("[window] Win_SpAllClearMsg opened", log.ToString());
		// the window's button calls onClick(3), which the scene's handler takes
		host.Call("Win_SpAllClearMsg.onClick", "3");
		host.Frames(30);
		Assert.False(Singleton<GS_WindowMng>.Instance.isDrawWindow());

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(CommonSaveData.E_ALL_CLEAR_STATE.ALL_CLEAR, Singleton<GameData>.Instance.CommonData.getSpAllClearState());
		Assert.True(Singleton<GameData>.Instance.IllustSaveData.isGet("Illust_SP1"));
	}

	[Fact]
	public void SpStageSelectStartsTheChosenSpStage()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		CharaPrefabs();
		PuzzleScene();
		StageSelectSpScene();
		host.Frames(400);
		Singleton<GameData>.Instance.CommonData.setEndTutorial(true);
		Singleton<GameData>.Instance.CommonData.setLastPlaySpData(1, "SP2_001");
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.STAGE_SELECT_SP);
		host.Frames(200);
		Assert.Equal(GameDef.E_STAGE.SP, Singleton<GameData>.Instance.LastSelectedStageCharaType);
		Assert.Equal("SP2_001", StageIdShown(host));
		host.Press("D"); host.Frame();
		Assert.Equal("SP2_002", StageIdShown(host));
		// A invokes the selected button, whose prefab wiring calls PS_BtnStageSp.onButton
		Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelectSp>().GetComponentsInChildren<PS_BtnStageSp>().Single(b => b.StageId == "SP2_002").onButton();
		host.Frames(200);
		Assert.Equal("SP2_002", Singleton<GameData>.Instance.CommonData.getLastPlay());
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsInit);
	}

	[Fact]
	public void TheFirstVisitTutorialLeadsToTheTutorialPuzzleWhoseClearIsNotSaved()
	{
		GameHost host = ToStageSelect("", out StringWriter log, false);
		for (int n = 0; n < 40 && !log.ToString().Contains("[scene] Puzzle"); n++) { host.Press("L"); host.Frames(60); }
		Assert.Equal("Q0_001", Singleton<GameData>.Instance.CommonData.getLastPlay());
		AfterPuzzleDefaultPage(host);
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsTutorial);
		int[][] board = Board("Q0_001");
		// the step starts the cursor on the bottom row: down wraps it to the top
		host.Press("S"); host.Frame();
		Stroke(host, board, (r, c) => board[r][c] == 1, "L");
		Assert.True(SingletonMono<PS_GameMng>.Instance.IsClear);
		Assert.Equal(1, SingletonMono<PS_GameMng>.Instance.CurrentScore.IS_CLEAR);

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(0, Singleton<GameData>.Instance.StageData.getStageData("Q0_001").IS_CLEAR);
	}
}

// Scene and prefab data (see SceneContent.cs): the stage select, the special stages, the puzzle scene with its
// tutorial, the result page, the block prefab and the windows the stage select and the puzzle open.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneContent
{
	/// <summary>The stage select: one list per character (three rows a page), a tab icon each, the tutorial prefab.</summary>
	[Prefab("Scene/StageSelect")]
	static void StageSelectScene(GameObject prefab)
	{
		StageSelect scene = prefab.GetComponent<StageSelect>();
		PS_StageList[] lists = new PS_StageList[6];
		for (int i = 0; i < lists.Length; i++)
		{
			lists[i] = Add<PS_StageList>(prefab.transform, "StageList_" + (i + 1));
			Set(lists[i], "charaType", (GameDef.E_STAGE)(i + 1));
			Set(lists[i], "rowCount", GameDef.IN_PAGE_ROW_COUNT);
		}
		Set(scene, "stageLists", lists);
		PS_StageTabController tab = Get<PS_StageTabController>(scene, "tab");
		Set(tab, "icons", Enumerable.Range(1, 6).Select(n => Add<PS_StageTabIcon>(tab.transform, "TabIcon_" + n)).ToArray());
		Set(scene, "prefTutorial", EngineAssets.Load("PS_StageSelectTutorial", typeof(GameObject)));
	}

	/// <summary>The page grid of the stage select: five buttons a row.</summary>
	[Prefab("StageSelect_Page")]
	static void StageSelectPage(GameObject prefab)
	{
		prefab.GetComponent<GridLayoutGroup>().constraintCount = GameDef.IN_PAGE_COL_COUNT;
	}

	/// <summary>The stage select's tutorial: a character pose per step.</summary>
	[Prefab("PS_StageSelectTutorial")]
	static void StageSelectTutorial(GameObject prefab)
	{
		Set(prefab.GetComponent<PS_StageSelectTutorial>(), "charaPoses", Enumerable.Range(0, 9).Select(n => new PS_TutorialCharaArrangement()).ToArray());
	}

	/// <summary>The special stages: seven lists (Miku..Kaito, Other), each paging a prefab of 25 stage buttons, a tab icon each.</summary>
	[Prefab("Scene/StageSelectSp")]
	static void StageSelectSpScene(GameObject prefab)
	{
		StageSelectSp scene = prefab.GetComponent<StageSelectSp>();
		GameObject page = (GameObject)EngineAssets.Load("PS_StagePageSp", typeof(GameObject));
		PS_StageListSp[] tabs = new PS_StageListSp[7];
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i] = Add<PS_StageListSp>(prefab.transform, "StageListSp_" + (i + 1));
			Set(tabs[i], "charaType", (GameDef.E_CHARA)(i + 1));
			Set(tabs[i], "prefPage", page);
		}
		Set(scene, "stageTabs", tabs);
		PS_StageTabController tab = Get<PS_StageTabController>(scene, "tabController");
		Set(tab, "icons", Enumerable.Range(1, 7).Select(n => Add<PS_StageTabIcon>(tab.transform, "TabIcon_" + n)).ToArray());
	}

	/// <summary>A page of special stages: 25 buttons, each wired to its own onButton.</summary>
	[Prefab("PS_StagePageSp")]
	static void StagePageSp(GameObject prefab)
	{
		PS_BtnStageSp[] buttons = Enumerable.Range(0, 25).Select(i => Add<PS_BtnStageSp>(prefab.transform, "Btn_StageSp_" + i)).ToArray();
		foreach (PS_BtnStageSp b in buttons) Wire(b.GetComponent<Button>(), b, "onButton");
		Set(prefab.GetComponent<PS_StagePageSp>(), "buttons", buttons.ToList());
	}

	/// <summary>The puzzle scene: its game manager (with the BGM slot and the tutorial prefab; the tutorial it runs is
	/// made at run time) and the cut-in controller.</summary>
	[Prefab("Scene/Puzzle")]
	static void PuzzleScene(GameObject prefab)
	{
		PS_GameMng mng = Add<PS_GameMng>(prefab.transform, "GameMng");
		Set(Get<PS_SceneBgmController>(mng, "sceneBgm"), "eScene", Conf_Game.E_SCENE.PUZZLE);
		Set(mng, "prefTutorial", EngineAssets.Load("PS_PuzzleTutorial", typeof(GameObject)));
		Set(mng, "tutorial", null);
		Add<PS_CutinController>(prefab.transform, "Cutin");
	}

	/// <summary>A cell: its animator is off while the cell is idle.</summary>
	[Prefab("Pref_Block")]
	static void Block(GameObject prefab)
	{
		prefab.GetComponentInChildren<Animator>(true).enabled = false;
	}

	/// <summary>The tutorial puzzle (Q0_001): read, paint the bottom row, read, cross the two blanks of the row above,
	/// read, then paint the rest of the picture (its row 3 checked, the last one the walk completes).</summary>
	[Prefab("PS_PuzzleTutorial")]
	static void PuzzleTutorial(GameObject prefab)
	{
		PS_PuzzleTutorialStep[] steps =
		{
			TutorialStep(prefab, 1, PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY),
			TutorialStep(prefab, 2, PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT, 0, 4, PS_PuzzleTutorialStep.E_CURSOR_MOVE.ONLY_X, new Vector2Int(0, 4), new Vector2Int(5, 5)),
			TutorialStep(prefab, 3, PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY),
			TutorialStep(prefab, 4, PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.CROSS, 0, 3, PS_PuzzleTutorialStep.E_CURSOR_MOVE.ONLY_X, new Vector2Int(0, 3), new Vector2Int(5, 4)),
			TutorialStep(prefab, 5, PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.TEXT_ONLY),
			TutorialStep(prefab, 6, PS_PuzzleTutorialStep.E_TUTORIAL_TYPE.PAINT, 0, 3, PS_PuzzleTutorialStep.E_CURSOR_MOVE.ONLY_X, new Vector2Int(0, 0), new Vector2Int(5, 5)),
		};
		PS_PuzzleTutorial tutorial = prefab.GetComponent<PS_PuzzleTutorial>();
		Set(tutorial, "steps", steps);
		// each key icon sits in a frame of its own, which a step shows or hides
		Transform key = Get<GameObject>(tutorial, "goKey").transform;
		Set(tutorial, "goPaintKeyIcon", Add<Transform>(Add<Transform>(key, "PaintKey"), "Icon").gameObject);
		Set(tutorial, "goCheckKeyIcon", Add<Transform>(Add<Transform>(key, "CheckKey"), "Icon").gameObject);
	}

	static PS_PuzzleTutorialStep TutorialStep(GameObject prefab, int n, PS_PuzzleTutorialStep.E_TUTORIAL_TYPE type, int x = 0, int y = 0,
		PS_PuzzleTutorialStep.E_CURSOR_MOVE move = PS_PuzzleTutorialStep.E_CURSOR_MOVE.NONE, Vector2Int min = default, Vector2Int max = default)
	{
		PS_PuzzleTutorialStep step = Add<PS_PuzzleTutorialStep>(prefab.transform, "Step_" + n);
		step.tutorialType = type;
		Set(step, "startIdxX", x);
		Set(step, "startIdxY", y);
		Set(step, "cursorMove", move);
		Set(step, "minIdx", min);
		Set(step, "maxIdx", max);
		return step;
	}

	/// <summary>The result page: three new-mission marks, the reward drawer on its root, the next button wired.</summary>
	[Prefab("Puzzle_Result")]
	static void ResultPage(GameObject prefab)
	{
		Puzzle_Result page = prefab.GetComponent<Puzzle_Result>();
		Set(page, "missionNewIcons", Enumerable.Range(1, 3).Select(n => Add<Image>(prefab.transform, "NewIcon_" + n)).ToArray());
		Set(page, "reward", prefab.GetComponent<PS_ResultReward>());
		foreach (string field in new[] { "nextBtn", "tutorialBtn" })
		{
			Button btn = Get<Button>(page, field);
			btn.gameObject.name = field == "nextBtn" ? "Btn_Next" : "Btn_Tutorial";
			Wire(btn, page, "onClick", btn.gameObject);
		}
	}

	/// <summary>The illustration page of a completed special set: its next button wired.</summary>
	[Prefab("Puzzle_Illust")]
	static void IllustPage(GameObject prefab)
	{
		Puzzle_Illust page = prefab.GetComponent<Puzzle_Illust>();
		Button btn = Get<Button>(page, "selectBtn");
		btn.gameObject.name = "Btn_Next";
		Wire(btn, page, "onClick", btn.gameObject);
	}

	/// <summary>The reward window: one panel per reward kind; its button sends 1.</summary>
	[Prefab("Win_GetItem")]
	static void GetItemWindow(GameObject prefab)
	{
		Win_GetItem window = prefab.GetComponent<Win_GetItem>();
		Set(window, "menuUis", new[] { "Costume", "Furniture", "Music", "Illust" }.Select(n => Add<RectTransform>(prefab.transform, n).gameObject).ToArray());
		Wire(Get<Button>(window, "selectBtn"), window, "onClick", 1);
	}

	/// <summary>Windows whose one button sends 1.</summary>
	[Prefab("Win_CheckTreasure"), Prefab("Win_GetItemSp")]
	static void OkWindow(GameObject prefab)
	{
		GS_WindowBase window = prefab.GetComponent<GS_WindowBase>();
		Wire(Get<Button>(window, "selectBtn"), window, "onClick", 1);
	}

	/// <summary>The pause window: resume, retry, suspend, quit (onClick 0..3), resume selected first.</summary>
	[Prefab("Win_Pause")]
	static void PauseWindow(GameObject prefab)
	{
		Win_Pause window = prefab.GetComponent<Win_Pause>();
		Button[] btns = new[] { "Btn_Resume", "Btn_Retry", "Btn_Suspend", "Btn_Quit" }.Select(n => Add<Button>(prefab.transform, n)).ToArray();
		for (int i = 0; i < btns.Length; i++) Wire(btns[i], window, "onClick", i);
		Set(window, "btn", btns);
		Set(window, "selectBtn", btns[0]);
	}

	/// <summary>The hint window: use (1) selected first, the one beside it declines (0).</summary>
	[Prefab("Win_UseHint")]
	static void UseHintWindow(GameObject prefab)
	{
		Win_UseHint window = prefab.GetComponent<Win_UseHint>();
		Button use = Get<Button>(window, "selectBtn");
		Button no = Add<Button>(use.transform.parent, "Btn_No");
		Wire(use, window, "onClick", 1);
		Wire(no, window, "onClick", 0);
		Link(use, no);
	}
}

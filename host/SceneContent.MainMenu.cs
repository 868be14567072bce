// Scene and prefab data (see SceneContent.cs): the main menu, its room, its tutorial, the characters and the
// yes/no and notice windows.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneContent
{
	/// <summary>The main menu: a reward icon per house level, the level-up button, the scene's BGM slot, the tutorial prefab.</summary>
	[Prefab("Scene/MainMenu")]
	static void MainMenuScene(GameObject prefab)
	{
		MainMenu menu = prefab.GetComponent<MainMenu>();
		PS_RewardIcon[] icons = Enumerable.Range(0, 12).Select(i => Add<PS_RewardIcon>(menu.rewardMenu.transform, "RewardIcon_" + i)).ToArray();
		Set(menu.rewardMenu, "rewardIcons", icons);
		Wire(Get<Button>(menu.rewardMenu, "btnLvUp"), menu.rewardMenu, "onButtonLvUp");
		Set(Get<PS_SceneBgmController>(menu, "sceneBgm"), "eScene", Conf_Game.E_SCENE.MAIN_MENU);
		Set(menu, "prefTutorial", EngineAssets.Load("PS_MainMenuTutorial", typeof(GameObject)));
	}

	/// <summary>The main menu's tutorial: a character pose per step.</summary>
	[Prefab("PS_MainMenuTutorial")]
	static void MainMenuTutorial(GameObject prefab)
	{
		Set(prefab.GetComponent<PS_MainMenuTutorial>(), "charaPoses", Enumerable.Range(0, 12).Select(i => new PS_TutorialCharaArrangement()).ToArray());
	}

	/// <summary>The room: six menu buttons over their furniture (each wired to PS_Room.onClick), a part per house level, the masks.</summary>
	[Prefab("Room_Base")]
	static void RoomBase(GameObject prefab)
	{
		PS_Room room = prefab.GetComponent<PS_Room>();
		Transform btns = prefab.transform.Find("Canvas/MenuBtns/Room_Back");
		string[] names = { "Btn_StageSelect", "Btn_StageSelectSp", "Btn_Music", "Btn_CharaMenu", "Btn_DataMenu", "Btn_HouseSetting" };
		Conf_Game.E_SCENE[] scenes = { Conf_Game.E_SCENE.STAGE_SELECT, Conf_Game.E_SCENE.STAGE_SELECT_SP, Conf_Game.E_SCENE.MUSIC,
			Conf_Game.E_SCENE.CHARA_MENU, Conf_Game.E_SCENE.DATA_MENU, Conf_Game.E_SCENE.ITEM_MENU };
		PS_MainMenuBtn[] menuBtns = new PS_MainMenuBtn[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			menuBtns[i] = Add<PS_MainMenuBtn>(btns, names[i]);
			Set(menuBtns[i], "transitionScene", scenes[i]);
			Wire(menuBtns[i].GetComponent<Button>(), room, "onClick", menuBtns[i].gameObject);
		}
		Set(room, "menuBtns", menuBtns);
		int parts = (int)PS_RoomParts.E_PARTS.MAX - 1;
		PS_RoomParts[] furniture = new PS_RoomParts[parts];
		PS_MaskOpenFurniture.MaskParam[] masks = new PS_MaskOpenFurniture.MaskParam[parts];
		for (int i = 0; i < parts; i++)
		{
			furniture[i] = Add<PS_RoomParts>(prefab.transform, "Furniture_" + (i + 1));
			Set(furniture[i], "parts", (PS_RoomParts.E_PARTS)(i + 1));
			// the parts a house level has not opened yet are hidden
			furniture[i].gameObject.SetActive(i < 12);
			masks[i] = new PS_MaskOpenFurniture.MaskParam { targetParts = (PS_RoomParts.E_PARTS)(i + 1), maskScale = Vector3.one };
		}
		// level n shows the first 12+n parts; the part it opens comes last
		Set(room, "upgradeSteps", Enumerable.Range(0, 13).Select(lv => new PS_Room.HouseLevel { parts = furniture.Take(12 + lv).ToArray() }).ToArray());
		Set(Get<PS_MaskOpenFurniture>(room, "maskOpenFurniture"), "maskData", masks);
		PS_RoomCharaArrangement arrangement = Get<PS_RoomCharaArrangement>(room, "charaArrangement");
		Set(arrangement, "positions", Enumerable.Range(0, 6).Select(i => Add<Transform>(arrangement.transform, "Pos_" + i)).ToArray());
	}

	/// <summary>A character: its body first (it is mirrored to turn), its three hidden-part patterns (CostumeTable's 0..2).</summary>
	[Prefab(GameDef.KEY_CHARA_MIKU), Prefab(GameDef.KEY_CHARA_RIN), Prefab(GameDef.KEY_CHARA_LEN)]
	[Prefab(GameDef.KEY_CHARA_LUKA), Prefab(GameDef.KEY_CHARA_MEIKO), Prefab(GameDef.KEY_CHARA_KAITO)]
	static void Chara(GameObject prefab)
	{
		PS_PartsController.HiddenPattern[] patterns = Enumerable.Range(0, 3).Select(i => new PS_PartsController.HiddenPattern()).ToArray();
		foreach (PS_PartsController.HiddenPattern p in patterns) Set(p, "pattern", new PS_PartsController.HiddenParts[0]);
		Set(prefab.GetComponent<PS_PartsController>(), "pattern", patterns);
		Add<Transform>(prefab.transform, "Body").SetAsFirstSibling();
	}

	/// <summary>The quit window: confirm ends the program, the other button closes it.</summary>
	[Prefab("Win_AppShutdown")]
	static void AppShutdownWindow(GameObject prefab)
	{
		Win_AppShutdown window = prefab.GetComponent<Win_AppShutdown>();
		Button no = Add<Button>(window.btnDefaulltSelect.transform.parent, "Btn_No");
		Wire(window.btnDefaulltSelect, window, "onClickShutdown");
		Wire(no, window, "onClose");
		Link(window.btnDefaulltSelect, no);
	}

	/// <summary>Two-choice windows: the default button sends 1 (yes), the one to its right 2 (no).</summary>
	[Prefab("Win_TutorialSkip"), Prefab("Win_Confirm"), Prefab("Win_CheckOpenMusic")]
	static void YesNoWindow(GameObject prefab)
	{
		GS_WindowBase window = prefab.GetComponent<GS_WindowBase>();
		Button yes = Get<Button>(window, "btnDefaulltSelect");
		Button no = Add<Button>(yes.transform.parent, "Btn_No");
		Wire(yes, window, "onClick", 1);
		Wire(no, window, "onClick", 2);
		Link(yes, no);
	}

	/// <summary>One-button notices: the button sends 3 (centre).</summary>
	[Prefab("Win_NotEnoughClear"), Prefab("Win_AllClearMsg"), Prefab("Win_NotEnoughStar")]
	[Prefab("Win_CharaClearMsg"), Prefab("Win_SpAllClearMsg"), Prefab("Win_GuideAssist")]
	static void NoticeWindow(GameObject prefab)
	{
		GS_WindowBase window = prefab.GetComponent<GS_WindowBase>();
		Wire(Get<Button>(window, "btnDefaulltSelect"), window, "onClick", 3);
	}
}

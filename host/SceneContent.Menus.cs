// Scene and prefab data (see SceneContent.cs): the character menu, the costumes and their favourites, the item
// menu, the house and its favourite layouts, the data menu, the gallery and the play data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneContent
{
	/// <summary>A serialized array or List of parts, one child each of the given names, in place of its blank element.</summary>
	static T[] Parts<T>(Component owner, string field, IEnumerable<string> names) where T : Component
	{
		FieldInfo f = Field(owner.GetType(), field);
		Set(owner, field, null);
		T[] parts = names.Select(n => Add<T>(owner.transform, n)).ToArray();
		f.SetValue(owner, f.FieldType.IsArray ? (object)parts : parts.ToList());
		return parts;
	}

	static string CharaName(GameDef.E_CHARA c) { return c.ToString().Substring(0, 1) + c.ToString().Substring(1).ToLower(); }

	/// <summary>The character menu: a button per character (wired to CharaMenu.onClick), a stand per character, the spotlight's colours.</summary>
	[Prefab("Scene/CharaMenu")]
	static void CharaMenuScene(GameObject prefab)
	{
		CharaMenu menu = prefab.GetComponent<CharaMenu>();
		PS_BtnChangeChara[] btns = new PS_BtnChangeChara[Charas.Length];
		CharaMenu.LayerAndPos[] stands = new CharaMenu.LayerAndPos[Charas.Length];
		for (int i = 0; i < Charas.Length; i++)
		{
			btns[i] = Add<PS_BtnChangeChara>(prefab.transform.Find("UI_Canvas/CharaBtns"), "Btn_" + CharaName(Charas[i]));
			Set(btns[i], "charaType", Charas[i]);
			Wire(btns[i].GetComponent<Button>(), menu, "onClick", btns[i].gameObject);
			stands[i] = new CharaMenu.LayerAndPos();
			Set(stands[i], "charaPos", prefab.transform.Find("BG_Canvas/CharaPos_" + i));
		}
		Set(menu, "charaBtns", btns);
		Set(menu, "charaPos", stands);
		Set(Get<PS_SpotLight>(menu, "spotLight"), "lightColors", Enumerable.Repeat(Color.white, (int)GameDef.E_CHARA.MAX + 1).ToArray());
	}

	/// <summary>The costume scene: a head and a body menu of three rows each, the favourite menu's six sets, a change icon per character.</summary>
	[Prefab("Scene/Costume")]
	static void CostumeScene(GameObject prefab)
	{
		Costume scene = prefab.GetComponent<Costume>();
		// the body menu (pages, scroll, page number, arrows) and a head menu built the same, with parts of its own
		PS_CostumeMenu body = Get<PS_CostumeMenu>(scene, "menuBody");
		Set(body, "menuType", PS_CostumeMenu.E_COS_MENU_TYPE.BODY);
		Set(body, "rowCount", 3);
		PS_CostumeMenu head = UnityEngine.Object.Instantiate(body, body.transform.parent);
		head.name = "menuHead";
		Set(head, "menuType", PS_CostumeMenu.E_COS_MENU_TYPE.HEAD);
		Set(scene, "menuHead", head);
		// the current costume's icons that the scene refreshes (on a menu's start, a character change, a favourite loaded) are the menus' own
		Set(scene, "iconSetBody", Get<PS_IconCostume>(body, "currentCosIcon"));
		Set(scene, "iconSetHead", Get<PS_IconCostume>(head, "currentCosIcon"));
		PS_FavoriteMenu favorite = Get<PS_FavoriteMenu>(scene, "menuFavorite");
		PS_BtnFavorite[] sets = Parts<PS_BtnFavorite>(favorite, "favoriteBtns", Enumerable.Range(1, 6).Select(i => "Btn_Favorite_" + i));
		for (int i = 0; i < sets.Length; i++) Set(sets[i], "setId", FavoriteCosData.E_COSTUME_SET.SET_1 + i);
		Parts<PS_TabIcon>(Get<PS_TabController>(scene, "tabController"), "tabIcons", new[] { "Tab_Body", "Tab_Head" });
		PS_ChangeCharaIcon icon = Get<PS_ChangeCharaIcon>(scene, "changeCharaIcon");
		Set(icon, "goChangeCharaIcons", Charas.Select(c => icon.transform.Find("Icon_" + c).gameObject).ToArray());
	}

	/// <summary>A costume menu's page: a grid of four columns.</summary>
	[Prefab("Costume_Page")]
	static void CostumePage(GameObject prefab)
	{
		prefab.GetComponent<GridLayoutGroup>().constraintCount = 4;
	}

	/// <summary>A costume button: its onClick puts the costume on.</summary>
	[Prefab("Btn_Costume")]
	static void CostumeButton(GameObject prefab)
	{
		PS_BtnCostume btn = prefab.GetComponent<PS_BtnCostume>();
		Wire(btn.GetComponent<Button>(), btn, "onButton");
	}

	/// <summary>A two-button menu (data menu, item menu): each button with a look per character and its onClick wired; the first is selected.</summary>
	static void SelectMenu(SceneBase scene, string first, string second)
	{
		Type setting = typeof(PS_SelectMenuButton).GetNestedType("SelectMenuBtnSetting", BindingFlags.NonPublic);
		foreach (string name in new[] { first, second })
		{
			PS_SelectMenuButton btn = Get<PS_SelectMenuButton>(scene, name);
			Array settings = Array.CreateInstance(setting, (int)GameDef.E_CHARA.MAX + 1);
			for (int i = 0; i < settings.Length; i++) settings.SetValue(Activator.CreateInstance(setting, true), i);
			Set(btn, "btnSettings", settings);
			Wire(btn.GetComponent<Button>(), btn, "onClick");
		}
		Set(scene, "selectBtn", Get<PS_SelectMenuButton>(scene, first).GetComponent<Button>());
	}

	/// <summary>The data menu: the gallery and the play-data buttons.</summary>
	[Prefab("Scene/DataMenu")]
	static void DataMenuScene(GameObject prefab)
	{
		SelectMenu(prefab.GetComponent<DataMenu>(), "galleryBtn", "playDataBtn");
	}

	/// <summary>The item menu: the house and the poster buttons.</summary>
	[Prefab("Scene/ItemMenu")]
	static void ItemMenuScene(GameObject prefab)
	{
		SelectMenu(prefab.GetComponent<ItemMenu>(), "houseBtn", "posterBtn");
	}

	/// <summary>A play-data page: a counter row per stage group.</summary>
	[Prefab("PlayData_Miku"), Prefab("PlayData_Rin"), Prefab("PlayData_Len"), Prefab("PlayData_Luka"), Prefab("PlayData_Meiko"), Prefab("PlayData_Kaito")]
	static void PlayDataPage(GameObject prefab)
	{
		GameDef.E_STAGE[] groups = { GameDef.E_STAGE.MIKU, GameDef.E_STAGE.RIN, GameDef.E_STAGE.LEN, GameDef.E_STAGE.LUKA, GameDef.E_STAGE.MEIKO, GameDef.E_STAGE.KAITO, GameDef.E_STAGE.SP };
		PS_PuzzlePlayData[] rows = Parts<PS_PuzzlePlayData>(prefab.GetComponent<PlayData_Data>(), "stageData", groups.Select(g => "StageData_" + g));
		for (int i = 0; i < rows.Length; i++) Set(rows[i], "stageType", groups[i]);
	}

	/// <summary>The gallery: its manager with four tabs, the details' own animations, a tab per character on the costume detail,
	/// a furniture detail per part with an icon per colour.</summary>
	[Prefab("Scene/Gallery")]
	static void GalleryScene(GameObject prefab)
	{
		PS_GalleryMng mng = Add<PS_GalleryMng>(prefab.transform, "GalleryMng");
		Parts<PS_GalleryTabIcon>(Get<PS_GalleryTabController>(mng, "tabController"), "tabIcons", Enumerable.Range(1, 4).Select(i => "Tab_" + i));
		PS_DetailCostume cosDetail = Get<PS_DetailCostume>(Get<PS_GalleryBodyCostumePage>(mng, "bodyPage"), "detail");
		Parts<PS_TabIcon>(Get<Component>(cosDetail, "tabController"), "tabIcons", Charas.Select(c => "TabIcon_" + c));
		PS_GalleryFurniturePage furniture = Get<PS_GalleryFurniturePage>(mng, "furniturePage");
		PS_DetailFurniture detail = Get<PS_DetailFurniture>(furniture, "detail");
		Set(detail, "settingDetail", Enumerable.Range(0, (int)PS_RoomParts.E_PARTS.MAX + 1).Select(i => new PS_DetailFurniture.SettingFurnitureDetail()).ToArray());
		PS_FurnitureColorIcon[] colors = Parts<PS_FurnitureColorIcon>(detail, "colorIcons", Enumerable.Range(1, 8).Select(i => "IconPaint_" + i));
		for (int i = 0; i < colors.Length; i++) Set(colors[i], "color", FurnitureSaveData.E_COLOR.MIKU + i);
	}

	/// <summary>The gallery's and the poster menu's cells: each one's onClick opens it.</summary>
	[Prefab("Btn_Illust"), Prefab("Btn_GalleyCostume"), Prefab("Btn_Furniture"), Prefab("Btn_ChangePoster")]
	static void CellButton(GameObject prefab)
	{
		MonoBehaviour cell = prefab.GetComponents<MonoBehaviour>().First(c => c.GetType().GetMethod("onButton") != null);
		Wire(prefab.GetComponent<Button>(), cell, "onButton");
	}

	/// <summary>The house: 24 slot buttons on two pages of 12 and 48 type buttons on three pages of 16, each wired to its onButton;
	/// the favourite menu's six slots.</summary>
	[Prefab("Scene/PreviewHouse")]
	static void PreviewHouseScene(GameObject prefab)
	{
		PreviewHouse scene = prefab.GetComponent<PreviewHouse>();
		PS_LoopScrollItem[] posPages = Parts<PS_LoopScrollItem>(scene.posMenu, "scrollPages", new[] { "Page_1", "Page_2" });
		Set(scene.posMenu, "furnitureBtns", null);
		List<PS_BtnFurniturePos> slots = Enumerable.Range(0, 24).Select(i => Add<PS_BtnFurniturePos>(posPages[i / 12].transform, "Btn_Pos_" + (i + 1))).ToList();
		for (int i = 0; i < slots.Count; i++)
		{
			Set(slots[i], "parts", (PS_RoomParts.E_PARTS)(i + 1));
			Wire(slots[i].GetComponent<Button>(), slots[i], "onButton");
		}
		Set(scene.posMenu, "furnitureBtns", slots);
		Set(scene.posMenu, "btnSelect", slots[0].GetComponent<Button>());
		Set(scene.posMenu, "maxInPageButton", 12);
		PS_LoopScrollItem[] typePages = Parts<PS_LoopScrollItem>(scene.typeMenu, "items", new[] { "Page_1", "Page_2", "Page_3" });
		Set(scene.typeMenu, "typeBtns", null);
		List<PS_BtnFurnitureType> types = Enumerable.Range(0, GameDef.MAX_FURNITURE_TYPE).Select(i => Add<PS_BtnFurnitureType>(typePages[i / GameDef.MAX_IN_PAGE_FURNITURE_TYPE].transform, "Btn_Type_" + (i + 1))).ToList();
		foreach (PS_BtnFurnitureType type in types) Wire(type.GetComponent<Button>(), type, "onButton");
		Set(scene.typeMenu, "typeBtns", types);
		PS_FavoriteFurnitureMenu favorite = Get<PS_FavoriteFurnitureMenu>(scene, "menuFavorite");
		Button[] sets = Parts<Button>(favorite, "slotBtns", Enumerable.Range(1, 6).Select(i => "Slot_" + i));
		Set(favorite, "goEmptyIcons", sets.Select(b => Add<Transform>(b.transform, "EmptyIcon").gameObject).ToArray());
	}
}

// Menus: main menu room, characters, costumes, gallery, house, poster and play data.
// Where a scene or prefab value stops a run from the start, the test sets only what the inspector would hold.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static bool SceneIs(string name) { return EngineLoop.GetRoots(EngineLoop.ActiveSceneHandle).Any(r => r.name == name); }

	static void Set(object o, string field, object value)
	{
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
		throw new System.MissingFieldException(o.GetType().Name, field);
	}

	static T Add<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.GetComponent<T>();
	}

	static void FramesUntil(GameHost host, System.Func<bool> done, int max = 900)
	{
		for (int i = 0; i < max && !done(); i++) host.Frame();
	}

	static readonly GameDef.E_CHARA[] Charas = { GameDef.E_CHARA.MIKU, GameDef.E_CHARA.RIN, GameDef.E_CHARA.LEN, GameDef.E_CHARA.LUKA, GameDef.E_CHARA.MEIKO, GameDef.E_CHARA.KAITO };

	/// <summary>What the CharaMenu scene holds: a button and a stand per character.</summary>
	static void FillCharaMenuScene(CharaMenu menu)
	{
		PS_BtnChangeChara[] btns = new PS_BtnChangeChara[Charas.Length];
		CharaMenu.LayerAndPos[] stands = new CharaMenu.LayerAndPos[Charas.Length];
		for (int i = 0; i < Charas.Length; i++)
		{
			btns[i] = Add<PS_BtnChangeChara>(menu.transform.Find("UI_Canvas/CharaBtns"), "Btn_" + Charas[i].ToString().Substring(0, 1) + Charas[i].ToString().Substring(1).ToLower());
			Set(btns[i], "charaType", Charas[i]);
			btns[i].GetComponent<Button>();
			stands[i] = new CharaMenu.LayerAndPos();
			Set(stands[i], "charaPos", menu.transform.Find("BG_Canvas/CharaPos_" + i));
		}
		Set(menu, "charaBtns", btns);
		Set(menu, "charaPos", stands);
		Set(Object.FindObjectOfType<PS_SpotLight>(), "lightColors", Enumerable.Repeat(Color.white, (int)GameDef.E_CHARA.MAX + 1).ToArray());
	}

	/// <summary>What the Costume scene holds: a head and a body menu of three rows; the page prefab lays out four columns.</summary>
	static void FillCostumeScene(Costume scene)
	{
		// two menus of their own (a blank scene would share one object for both fields)
		Own(scene, "menuHead");
		PS_CostumeMenu[] menus = { (PS_CostumeMenu)Get(scene, "menuHead"), (PS_CostumeMenu)Get(scene, "menuBody") };
		Set(menus[1], "menuType", PS_CostumeMenu.E_COS_MENU_TYPE.BODY);
		foreach (PS_CostumeMenu m in menus) Set(m, "rowCount", 3);
		((GameObject)SingletonMono<GS_AddressablesMng>.Instance.getData("Costume_Page")).GetComponent<GridLayoutGroup>().constraintCount = 4;
		// the favourite menu's set 1 button and its own open/close animation
		PS_FavoriteMenu favorite = (PS_FavoriteMenu)Get(scene, "menuFavorite");
		Own(favorite, "drawStyle");
		Set(((PS_BtnFavorite[])Get(favorite, "favoriteBtns"))[0], "setId", FavoriteCosData.E_COSTUME_SET.SET_1);
		PS_ChangeCharaIcon icon = (PS_ChangeCharaIcon)Get(scene, "changeCharaIcon");
		Set(icon, "goChangeCharaIcons", Charas.Select(c => icon.transform.Find("Icon_" + c).gameObject).ToArray());
	}

	/// <summary>What the ItemMenu scene holds: a house and a poster button, each with a look per character.</summary>
	static void FillItemMenuScene(ItemMenu scene)
	{
		Own(scene, "posterBtn");
		foreach (string f in new[] { "houseBtn", "posterBtn" }) SetBtnSettings((PS_SelectMenuButton)Get(scene, f));
	}

	/// <summary>What the DataMenu scene holds: a gallery and a play-data button, each with a look per character.</summary>
	static void FillDataMenuScene(DataMenu scene)
	{
		Own(scene, "playDataBtn");
		foreach (string f in new[] { "galleryBtn", "playDataBtn" }) SetBtnSettings((PS_SelectMenuButton)Get(scene, f));
	}

	static void SetBtnSettings(PS_SelectMenuButton btn)
	{
		System.Type setting = typeof(PS_SelectMenuButton).GetNestedType("SelectMenuBtnSetting", BindingFlags.NonPublic);
		System.Array settings = System.Array.CreateInstance(setting, (int)GameDef.E_CHARA.MAX + 1);
		for (int i = 0; i < settings.Length; i++) settings.SetValue(System.Activator.CreateInstance(setting, true), i);
		Set(btn, "btnSettings", settings);
	}

	/// <summary>What the Gallery scene holds: its gallery manager with its four pages.</summary>
	static void FillGalleryScene(Gallery scene)
	{
		PS_GalleryMng mng = Add<PS_GalleryMng>(scene.transform, "GalleryMng");
		PS_GalleryTabController tabs = (PS_GalleryTabController)Get(mng, "tabController");
		Set(tabs, "tabIcons", Enumerable.Range(1, 4).Select(i => Add<PS_GalleryTabIcon>(tabs.transform, "Tab_" + i)).ToArray());
		Own((Component)Get(Get(mng, "illustPage"), "detail"), "drawStyle");
		// the costume detail (one for both costume pages): its own open/close animation and a tab per character
		Component cosDetail = (Component)Get(Get(mng, "bodyPage"), "detail");
		Own(cosDetail, "drawStyle");
		Component cosTabs = (Component)Get(cosDetail, "tabController");
		Set(cosTabs, "tabIcons", Charas.Select(c => Add<PS_TabIcon>(cosTabs.transform, "TabIcon_" + c)).ToArray());
		Component furniture = (Component)Get(mng, "furniturePage");
		Own(furniture, "scroll");
		Own(furniture, "drawStyle");
		Component detail = (Component)Get(furniture, "detail");
		Own(detail, "drawStyle");
		Set(detail, "settingDetail", Enumerable.Range(0, (int)PS_RoomParts.E_PARTS.MAX + 1).Select(i => new PS_DetailFurniture.SettingFurnitureDetail()).ToArray());
		Set(detail, "colorIcons", Enumerable.Range(1, 8).Select(i => Add<PS_FurnitureColorIcon>(detail.transform, "IconPaint_" + i)).ToArray());
	}

	/// <summary>What the PreviewHouse scene holds: 24 slot buttons (12 a page) and 48 type buttons.</summary>
	static void FillPreviewHouseScene(PreviewHouse scene)
	{
		Transform posPage = scene.posMenu.transform.Find("Pages/Page");
		List<PS_BtnFurniturePos> pos = new List<PS_BtnFurniturePos>();
		for (int i = 0; i < 24; i++)
		{
			pos.Add(Add<PS_BtnFurniturePos>(posPage, "Btn_Pos_" + (i + 1)));
			Set(pos[i], "parts", (PS_RoomParts.E_PARTS)(i + 1));
		}
		Set(scene.posMenu, "furnitureBtns", pos);
		Set(scene.posMenu, "btnSelect", pos[0].GetComponent<Button>());
		Set(scene.posMenu, "maxInPageButton", 12);
		foreach (string f in new[] { "drawStyle", "scroll", "arrow" }) { Own(scene.posMenu, f); Own(scene.typeMenu, f); }
		Transform typePage = scene.typeMenu.transform.Find("Pages/Page");
		Set(scene.typeMenu, "typeBtns", Enumerable.Range(1, 48).Select(i => Add<PS_BtnFurnitureType>(typePage, "Btn_Type_" + i)).ToList());
		Own((Component)Get(scene, "menuFavorite"), "drawStyle");
	}

	/// <summary>A part of its own for a field that a blank scene would fill with one shared object of its type.</summary>
	static void Own(Component owner, string field)
	{
		System.Type type = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FieldType;
		GameObject go = new GameObject(field);
		Set(owner, field, go.AddComponent(type));
		go.transform.SetParent(owner.transform, false);
	}

	static object Get(object o, string field)
	{
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(o);
		}
		throw new System.MissingFieldException(o.GetType().Name, field);
	}

	static T WaitFor<T>(GameHost host) where T : Object
	{
		FramesUntil(host, () => Object.FindObjectOfType<T>() != null);
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void TheDataMenuShowsTheAcquisitionRateAndOpensThePlayData()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_DataMenu");
		DataMenu menu = WaitFor<DataMenu>(host);
		FillDataMenuScene(menu);
		host.Frames(60);
		Assert.EndsWith("%", ((TMPro.TextMeshProUGUI)Get(menu, "txtAcquisitionRate")).text);
		host.Call("DataMenu.onButtonPlayData");
		FramesUntil(host, () => SceneIs("PlayData"), 600);
		Assert.True(SceneIs("PlayData"));
	}

	/// <summary>What the PlayData_Miku page prefab holds: a counter row per stage group.</summary>
	static void FillPlayDataPage()
	{
		GameObject page = (GameObject)EngineAssets.Load("PlayData_Miku", typeof(Object));
		GameDef.E_STAGE[] groups = { GameDef.E_STAGE.MIKU, GameDef.E_STAGE.RIN, GameDef.E_STAGE.LEN, GameDef.E_STAGE.LUKA, GameDef.E_STAGE.MEIKO, GameDef.E_STAGE.KAITO, GameDef.E_STAGE.SP };
		PS_PuzzlePlayData[] rows = groups.Select(g => Add<PS_PuzzlePlayData>(page.transform, "StageData_" + g)).ToArray();
		for (int i = 0; i < rows.Length; i++)
		{
			Set(rows[i], "stageType", groups[i]);
			Own(rows[i], "txtQuestion");
			Own(rows[i], "txtMission");
		}
		Set(page.GetComponent<PlayData_Data>(), "stageData", rows);
	}

	static string Text(object o, string field) { return ((TMPro.TextMeshProUGUI)Get(o, field)).text; }

	[Fact]
	public void ThePlayDataShowsTheSavedCountsAndGoesBackToTheDataMenu()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log, clears: new[] { "Q1_001", "Q1_002" });
		GameData data = Singleton<GameData>.Instance;
		data.StageData.getStageData("Q1_001").NO_HINT = 1;
		data.MusicSaveData.setIsOpen("2", true);
		data.IllustSaveData.setIsGet("Illust_Title_2");
		data.CostumeData.setCostumeData("Body_001", true);
		data.FurnitureData.setGetFlag("Furniture_01_02");
		data.CommonData.getData().PLAY_TIME = 2 * 3600;
		host.Call("PS_Room.onClick", "Btn_DataMenu");
		FillDataMenuScene(WaitFor<DataMenu>(host));
		host.Frames(60);
		FillPlayDataPage();
		host.Call("DataMenu.onButtonPlayData");
		PlayData_Data page = WaitFor<PlayData_Data>(host);
		host.Frames(30);
		PS_PuzzlePlayData[] rows = (PS_PuzzlePlayData[])Get(page, "stageData");
		Assert.Equal("2/60", Text(rows[0], "txtQuestion"));
		Assert.Equal("3/180", Text(rows[0], "txtMission"));
		Assert.Equal("0/15", Text(rows[1], "txtQuestion"));
		Assert.Equal("2/" + data.MusicSaveData.MaxMusicLv, Text(page, "txtMusic"));
		// the title illustration and the two default outfits (+12 unlisted) come with every save; a default design per furniture slot
		Assert.Equal("2/42", Text(page, "txtIllust"));
		Assert.Equal("15/38", Text(page, "txtCostume"));
		Assert.Equal("25/1152", Text(page, "txtFurniture"));
		Assert.StartsWith("02:00:", Text(page, "txtPlayTime"));
		host.Press("K");
		FramesUntil(host, () => SceneIs("DataMenu"), 600);
		Assert.True(SceneIs("DataMenu"));
	}

	[Fact]
	public void TheGalleryOpensAnIllustrationAndReturnsToTheDataMenu()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_DataMenu");
		FillDataMenuScene(WaitFor<DataMenu>(host));
		host.Frames(60);
		Singleton<GameData>.Instance.IllustSaveData.setIsGet("Illust_Title_2");
		host.Call("DataMenu.onButtonGallery");
		FillGalleryScene(WaitFor<Gallery>(host));
		host.Frames(60);
		Assert.True(SceneIs("Gallery"));
		PS_GalleryMng mng = Object.FindObjectOfType<PS_GalleryMng>();
		// the illustration's button onClick (wired in the Btn_Illust prefab): its detail view
		PS_BtnIllust btn = mng.GetComponentsInChildren<PS_BtnIllust>().First(b => b.IsGet);
		btn.onButton();
		host.Frames(30);
		Assert.True(mng.IsDisplayDetail);
		host.Press("K");
		host.Frames(30);
		Assert.False(mng.IsDisplayDetail);
		// R2 / L2 change the tab
		host.Press("O");
		Assert.Equal(PS_GalleryMng.E_TAB.BODY_COSTUME, Get(mng, "currentTab"));
		host.Frames(30);
		host.Press("Q");
		Assert.Equal(PS_GalleryMng.E_TAB.ILLUST, Get(mng, "currentTab"));
		host.Frames(30);
		host.Press("K");
		FramesUntil(host, () => SceneIs("DataMenu"), 600);
		Assert.True(SceneIs("DataMenu"));
	}

	/// <summary>Main menu -> data menu -> gallery, with the scene values set as the scenes are made.</summary>
	static PS_GalleryMng ToGallery(out GameHost host)
	{
		host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_DataMenu");
		FillDataMenuScene(WaitFor<DataMenu>(host));
		host.Frames(60);
		host.Call("DataMenu.onButtonGallery");
		FillGalleryScene(WaitFor<Gallery>(host));
		host.Frames(60);
		return Object.FindObjectOfType<PS_GalleryMng>();
	}

	static string LastSe() { return Singleton<GS_AudioMng>.Instance.dicAudioSource[GS_AudioMng.E_SE_PLAY_TYPE.LARGE].lastOneShot.name; }

	/// <summary>A gallery cell not owned shows so, and its click plays cancel and opens no detail.</summary>
	static void NotOwnedOnlyPlaysCancel(GameHost host, PS_GalleryMng mng, PS_NavOptimizeButton notOwned, System.Func<bool> detailOpen)
	{
		Assert.True(((Image)Get(notOwned, "imgNotHave")).enabled);
		notOwned.Btn.onClick.Invoke();
		host.Frames(30);
		Assert.Equal("SE_Cancel", LastSe());
		Assert.False(mng.IsDisplayDetail);
		Assert.False(detailOpen());
	}

	static void CancelClosesTheDetail(GameHost host, PS_GalleryMng mng, System.Func<bool> detailOpen)
	{
		host.Press("K");
		host.Frames(30);
		Assert.False(detailOpen());
		Assert.False(mng.IsDisplayDetail);
	}

	[Fact]
	public void AnOwnedCostumeOpensItsDetailWhichTurnsBetweenCharactersAndANotOwnedOneOnlyPlaysCancel()
	{
		PS_GalleryMng mng = ToGallery(out GameHost host);
		// each costume cell's onClick, as the Btn_GalleyCostume prefab wires it
		PS_BtnGalleryCostume[] btns = mng.GetComponentsInChildren<PS_BtnGalleryCostume>(true);
		foreach (PS_BtnGalleryCostume b in btns) b.Btn.onClick.AddListener(b.onButton);
		host.Press("O");
		host.Frames(30);
		Assert.Equal(PS_GalleryMng.E_TAB.BODY_COSTUME, Get(mng, "currentTab"));
		PS_DetailCostume detail = (PS_DetailCostume)Get(Get(mng, "bodyPage"), "detail");
		NotOwnedOnlyPlaysCancel(host, mng, btns.First(b => !b.IsGet && !b.IsEmpty), () => detail.IsOpen);
		// A on the first cell (the first default outfit, owned)
		host.Press("L");
		host.Frames(30);
		Assert.True(detail.IsOpen);
		Assert.Equal(GameDef.E_CHARA.MIKU, Get(detail, "currentChara"));
		host.Press("D");
		host.Frames(5);
		Assert.Equal(GameDef.E_CHARA.RIN, Get(detail, "currentChara"));
		host.Press("A"); host.Frames(5);
		host.Press("A"); host.Frames(5);
		Assert.Equal(GameDef.E_CHARA.KAITO, Get(detail, "currentChara"));
		CancelClosesTheDetail(host, mng, () => detail.IsOpen);
	}

	[Fact]
	public void AnOwnedFurnitureOpensItsDetailWhichShowsEachColourAsOwnedOrNotAndANotOwnedOneOnlyPlaysCancel()
	{
		PS_GalleryMng mng = ToGallery(out GameHost host);
		host.Press("Q");
		host.Frames(30);
		Assert.Equal(PS_GalleryMng.E_TAB.FURNITURE, Get(mng, "currentTab"));
		// each cell's onClick, as the Btn_Furniture prefab wires it
		PS_BtnGalleryFurniture[] btns = mng.GetComponentsInChildren<PS_BtnGalleryFurniture>(true);
		foreach (PS_BtnGalleryFurniture b in btns) b.Btn.onClick.AddListener(b.onButton);
		PS_DetailFurniture detail = (PS_DetailFurniture)Get(Get(mng, "furniturePage"), "detail");
		NotOwnedOnlyPlaysCancel(host, mng, btns.First(b => !b.IsGet && !b.IsEmpty), () => detail.IsOpen);
		// A on the first cell: the desk's first design, whose first colour comes with every save
		host.Press("L");
		host.Frames(30);
		Assert.True(detail.IsOpen);
		Image shown = (Image)Get(detail, "imgDetail"), notHas = (Image)Get(detail, "imgNotHas");
		Assert.True(shown.gameObject.activeSelf);
		Assert.False(notHas.gameObject.activeSelf);
		// right: the second colour, not owned; left twice wraps to the last colour
		host.Press("D");
		host.Frames(5);
		Assert.Equal(FurnitureSaveData.E_COLOR.RIN, Get(detail, "currentColor"));
		Assert.True(notHas.gameObject.activeSelf);
		host.Press("A"); host.Frames(5);
		host.Press("A"); host.Frames(5);
		Assert.Equal(FurnitureSaveData.E_COLOR.BLACK, Get(detail, "currentColor"));
		CancelClosesTheDetail(host, mng, () => detail.IsOpen);
	}

	[Fact]
	public void BackFromAFurnitureDetailShowsThePageOfTheFurnitureLastViewed()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_DataMenu");
		FillDataMenuScene(WaitFor<DataMenu>(host));
		host.Frames(60);
		host.Call("DataMenu.onButtonGallery");
		FillGalleryScene(WaitFor<Gallery>(host));
		host.Frames(60);
		PS_GalleryMng mng = Object.FindObjectOfType<PS_GalleryMng>();
		PS_GalleryFurniturePage page = (PS_GalleryFurniturePage)Get(mng, "furniturePage");
		// L2 from the first tab wraps to the furniture tab
		host.Press("Q");
		host.Frames(30);
		Assert.Equal(PS_GalleryMng.E_TAB.FURNITURE, Get(mng, "currentTab"));
		// the first cell's onClick (wired in the Btn_Furniture prefab), then R1 through twelve owned designs
		((Button)Get(page, "btnSelect")).GetComponent<PS_BtnGalleryFurniture>().onButton();
		host.Frames(30);
		Assert.True(mng.IsDisplayDetail);
		for (int i = 0; i < 12; i++) { host.Press("U"); host.Frames(5); }
		host.Call("PS_GalleryFurniturePage.onClick", "Back");
		host.Frames(10);
		Assert.False(mng.IsDisplayDetail);
		PS_PageScrollLoop scroll = (PS_PageScrollLoop)Get(page, "scroll");
		Assert.Equal(1, scroll.CurrentPage);
	}

	[Fact]
	public void TheCompanionChosenInTheCharacterMenuIsSavedAndReadAfterARestart()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_CharaMenu");
		CharaMenu menu = WaitFor<CharaMenu>(host);
		FillCharaMenuScene(menu);
		// the character buttons' onClick, as the scene wires it
		foreach (PS_BtnChangeChara b in (PS_BtnChangeChara[])Get(menu, "charaBtns"))
		{
			GameObject go = b.gameObject;
			b.GetComponent<Button>().onClick.AddListener(() => menu.onClick(go));
		}
		host.Frames(60);
		host.Press("D");
		Assert.Equal("Rin", ((TMPro.TextMeshProUGUI)Get(menu, "txtName")).text);
		host.Press("L");
		Assert.Equal(GameDef.E_CHARA.RIN, Singleton<GameData>.Instance.CommonData.getSelectCharacter());
		// the spotlight animation's end event
		host.Call("PS_SpotLight.onEndAnim");
		host.Press("K");
		FramesUntil(host, () => SceneIs("MainMenu"), 600);
		Assert.True(SceneIs("MainMenu"));

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(GameDef.E_CHARA.RIN, Singleton<GameData>.Instance.CommonData.getSelectCharacter());
	}

	[Fact]
	public void ACostumeChangeAndAFavouriteSetAreSavedOnLeaving()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_CharaMenu");
		FillCharaMenuScene(WaitFor<CharaMenu>(host));
		host.Frames(60);
		// a costume won in a puzzle
		Singleton<GameData>.Instance.CostumeData.setCostumeData("Body_001", true);
		host.Call("CharaMenu.onClick", "CharaCursor");
		Costume scene = WaitFor<Costume>(host);
		FillCostumeScene(scene);
		host.Frames(60);
		// the costume button's onClick (wired in the Btn_Costume prefab)
		PS_BtnCostume[] btns = scene.GetComponentsInChildren<PS_BtnCostume>();
		btns.Single(b => b.name == "Body_001").onButton();
		host.Frames(10);
		Assert.Equal("Body_001", Singleton<GameData>.Instance.CharaData.getCharaData(GameDef.E_CHARA.MIKU).BODY_ID);
		// favourites: X saves the worn costume in set 1
		host.Call("Costume.onClick", "Favorite");
		host.Frames(30);
		host.Press("I");
		Assert.Equal("Body_001", Singleton<GameData>.Instance.FavoriteCosData.getFavoriteData(FavoriteCosData.E_COSTUME_SET.SET_1).BODY_ID);
		host.Press("K");
		host.Frames(30);
		// back to the default body, then A on set 1 puts the saved set on again
		btns.Single(b => b.name == GameDef.getDefaultBodyId(GameDef.E_CHARA.MIKU)).onButton();
		host.Frames(10);
		host.Call("Costume.onClick", "Favorite");
		host.Frames(30);
		host.Press("L");
		host.Frames(30);
		Assert.Equal("Body_001", Singleton<GameData>.Instance.CharaData.getCharaData(GameDef.E_CHARA.MIKU).BODY_ID);
		host.Press("K");
		FramesUntil(host, () => SceneIs("CharaMenu"), 600);
		Assert.True(SceneIs("CharaMenu"));

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal("Body_001", Singleton<GameData>.Instance.CharaData.getCharaData(GameDef.E_CHARA.MIKU).BODY_ID);
		Assert.Equal("Body_001", Singleton<GameData>.Instance.FavoriteCosData.getFavoriteData(FavoriteCosData.E_COSTUME_SET.SET_1).BODY_ID);
	}

	[Fact]
	public void AFurnitureTypePlacedAndAFavouriteLayoutAreSavedInTheHouseData()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_HouseSetting");
		FillItemMenuScene(WaitFor<ItemMenu>(host));
		host.Frames(60);
		// a desk design won in a puzzle
		Singleton<GameData>.Instance.FurnitureData.setGetFlag("Furniture_01_02");
		host.Call("ItemMenu.onButtonHouse");
		PreviewHouse scene = WaitFor<PreviewHouse>(host);
		FillPreviewHouseScene(scene);
		host.Frames(60);
		List<PS_BtnFurniturePos> slots = (List<PS_BtnFurniturePos>)Get(scene.posMenu, "furnitureBtns");
		List<PS_BtnFurnitureType> types = (List<PS_BtnFurnitureType>)Get(scene.typeMenu, "typeBtns");
		// the slot button's and then the type button's onClick (wired in the scene)
		slots[0].onButton();
		host.Frames(30);
		types[1].onButton();
		host.Frames(30);
		Assert.Equal(2, Singleton<GameData>.Instance.HouseData.getHouseData(0).getType(PS_RoomParts.E_PARTS.DESK));
		// favourites: X saves the layout in set 1
		host.Call("PreviewHouse.onClick", "Favorite");
		host.Frames(30);
		host.Press("I");
		Assert.Equal(2, Singleton<GameData>.Instance.HouseData.getHouseData((int)HouseSaveData.E_DATA_NO.SET_1).getType(PS_RoomParts.E_PARTS.DESK));
		host.Press("K");
		host.Frames(30);
		// the first desk again, then A on set 1 brings the saved layout back
		slots[0].onButton();
		host.Frames(30);
		types[0].onButton();
		host.Frames(30);
		Assert.Equal(1, Singleton<GameData>.Instance.HouseData.getHouseData(0).getType(PS_RoomParts.E_PARTS.DESK));
		host.Call("PreviewHouse.onClick", "Favorite");
		host.Frames(30);
		host.Press("L");
		host.Frames(30);
		Assert.Equal(2, Singleton<GameData>.Instance.HouseData.getHouseData(0).getType(PS_RoomParts.E_PARTS.DESK));
		host.Press("K");
		FramesUntil(host, () => SceneIs("ItemMenu"), 600);
		Assert.True(SceneIs("ItemMenu"));

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal(2, Singleton<GameData>.Instance.HouseData.getHouseData(0).getType(PS_RoomParts.E_PARTS.DESK));
		Assert.Equal(2, Singleton<GameData>.Instance.HouseData.getHouseData((int)HouseSaveData.E_DATA_NO.SET_1).getType(PS_RoomParts.E_PARTS.DESK));
	}

	[Fact]
	public void AChosenPosterIsSavedAndHangsInTheMainMenu()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		host.Call("PS_Room.onClick", "Btn_HouseSetting");
		FillItemMenuScene(WaitFor<ItemMenu>(host));
		host.Frames(60);
		// an illustration won in a puzzle
		Singleton<GameData>.Instance.IllustSaveData.setIsGet("Illust_Title_2");
		host.Call("ItemMenu.onButtonPoster");
		WaitFor<Poster>(host);
		host.Frames(60);
		// the poster button's onClick (wired in the Btn_ChangePoster prefab)
		Object.FindObjectOfType<Poster>().GetComponentsInChildren<PS_BtnChangePoster>().Single(b => b.IllustId == "Illust_Title_2").onButton();
		host.Frames(30);
		host.Press("K");
		FramesUntil(host, () => SceneIs("ItemMenu"), 600);
		Assert.True(SceneIs("ItemMenu"));

		TestHost.ToMainMenu(out log, install: host.InstallFolder);
		Assert.Equal("Illust_Title_2", Singleton<GameData>.Instance.HouseData.getHouseData(0).getPosterType());
		PS_MainMenuPoster poster = Object.FindObjectOfType<PS_Room>().GetComponentInChildren<PS_MainMenuPoster>();
		Assert.EndsWith("Illust_Title_2", ((Image)Get(poster, "imgPoster")).sprite.name);
	}
}

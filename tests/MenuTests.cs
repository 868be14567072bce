// Menus: characters, costumes and favourites, the data menu with the gallery and the play data, the house
// with its favourite layouts, and the poster: each reached from the main menu with the keys, through the
// scene and prefab content the host applies. Tests set only the player's save state.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static string Text(object o, string field) { return ((TMPro.TextMeshProUGUI)TestHost.Get(o, field)).text; }

	static GameData Data { get { return Singleton<GameData>.Instance; } }

	/// <summary>Each key pressed for a frame, then a few frames for the scene to act.</summary>
	static void Keys(GameHost host, params string[] keys)
	{
		foreach (string key in keys) { host.Press(key); host.Frames(5); }
	}

	/// <summary>From the main menu: D to the room button, L, then until the scene plays.</summary>
	static void ToScene(GameHost host, int rights, string scene)
	{
		for (int i = 0; i < rights; i++) Keys(host, "D");
		Keys(host, "L");
		Until(host, scene);
	}

	static void Until(GameHost host, string scene)
	{
		TestHost.FramesUntil(host, () => TestHost.SceneIs(scene), 600);
		Assert.True(TestHost.SceneIs(scene));
		host.Frames(60);
	}

	static string LastSe() { return Singleton<GS_AudioMng>.Instance.dicAudioSource[GS_AudioMng.E_SE_PLAY_TYPE.LARGE].lastOneShot.name; }

	static void NoException(GameHost host)
	{
		Assert.DoesNotContain("Exception", host.BootObject.transform.Find("Common_Canvas/Log/Text").GetComponent<Text>().text ?? "");
	}

	static GameHost Restart(GameHost host)
	{
		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		return again;
	}

	// ---------------------------------------------------------------- characters and costumes

	[Fact]
	public void TheCompanionChosenWithTheKeysLeadsTheRoomAndIsKeptAfterARestart()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		ToScene(host, 3, "CharaMenu");
		CharaMenu menu = Object.FindObjectOfType<CharaMenu>();
		Keys(host, "D");
		Assert.Equal("Rin", Text(menu, "txtName"));
		Keys(host, "L");
		Assert.Equal(GameDef.E_CHARA.RIN, Data.CommonData.getSelectCharacter());
		// the spotlight clip's end event
		host.Execute("call PS_SpotLight.onEndAnim");
		Keys(host, "K");
		TestHost.FramesUntil(host, () => Object.FindObjectOfType<MainMenu>() != null && Object.FindObjectOfType<MainMenu>().IS_PLAY, 600);
		List<PS_WalkChara> walkers = (List<PS_WalkChara>)TestHost.Get(Object.FindObjectOfType<PS_RoomCharaArrangement>(), "charaList");
		Assert.Equal(GameDef.E_CHARA.RIN, TestHost.Get(walkers[0], "charaType"));
		NoException(host);

		Restart(host);
		Assert.Equal(GameDef.E_CHARA.RIN, Data.CommonData.getSelectCharacter());
	}

	[Fact]
	public void CostumesChangeForTwoCharactersANotOwnedOneIsRefusedAndAFavouriteSetLoadsBack()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		ToScene(host, 3, "CharaMenu");
		Keys(host, "I");
		Until(host, "Costume");
		// Miku: the first outfit after her own (owned by every save), then the next one (not owned)
		Keys(host, "D", "L");
		Assert.Equal("Body_000", Data.CharaData.getCharaData(GameDef.E_CHARA.MIKU).BODY_ID);
		Keys(host, "D", "L");
		Assert.Equal("Body_001", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
		// the harmless mistake: a check sound, nothing worn
		Assert.Equal("SE_Check", LastSe());
		Assert.Equal("Body_000", Data.CharaData.getCharaData(GameDef.E_CHARA.MIKU).BODY_ID);
		// R2: the head tab
		Keys(host, "O");
		host.Frames(30);
		Keys(host, "D", "L");
		Assert.Equal("Head_000", Data.CharaData.getCharaData(GameDef.E_CHARA.MIKU).HEAD_ID);
		// Y: the next character; the cursor stays on the same outfit
		Keys(host, "J");
		host.Frames(30);
		Keys(host, "L");
		U_CHARA rin = Data.CharaData.getCharaData(GameDef.E_CHARA.RIN);
		Assert.Equal("Head_000", rin.HEAD_ID);
		// START: the favourites; X stores what Rin wears in set 1
		Keys(host, "Enter");
		host.Frames(30);
		Keys(host, "I");
		Assert.Equal("Head_000", Data.FavoriteCosData.getFavoriteData(FavoriteCosData.E_COSTUME_SET.SET_1).HEAD_ID);
		Keys(host, "K");
		host.Frames(30);
		// back to her own head, then A on set 1 puts the stored set on again
		Keys(host, "A", "L");
		Assert.Equal(GameDef.getDefaultHeadId(GameDef.E_CHARA.RIN), Data.CharaData.getCharaData(GameDef.E_CHARA.RIN).HEAD_ID);
		Keys(host, "Enter");
		host.Frames(30);
		Image current = (Image)TestHost.Get(TestHost.Get(TestHost.Get(Object.FindObjectOfType<Costume>(), "menuHead"), "currentCosIcon"), "iconCostume");
		Assert.Equal("Head_Rin", current.sprite.name);
		Keys(host, "L");
		Assert.Equal("Head_000", Data.CharaData.getCharaData(GameDef.E_CHARA.RIN).HEAD_ID);
		Assert.Equal("Head_000", current.sprite.name);
		host.Frames(30);
		Keys(host, "K");
		Until(host, "CharaMenu");
		NoException(host);

		Restart(host);
		Assert.Equal("Body_000", Data.CharaData.getCharaData(GameDef.E_CHARA.MIKU).BODY_ID);
		Assert.Equal("Head_000", Data.CharaData.getCharaData(GameDef.E_CHARA.MIKU).HEAD_ID);
		Assert.Equal("Head_000", Data.CharaData.getCharaData(GameDef.E_CHARA.RIN).HEAD_ID);
		Assert.Equal("Head_000", Data.FavoriteCosData.getFavoriteData(FavoriteCosData.E_COSTUME_SET.SET_1).HEAD_ID);
	}

	[Fact]
	public void XDressesEveryCharacterAlikeOnlyAfterYes()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		ToScene(host, 3, "CharaMenu");
		Keys(host, "I");
		Until(host, "Costume");
		Keys(host, "D", "L");
		// X: the confirm window; cancel leaves the others as they are
		Keys(host, "I");
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		Keys(host, "K");
		host.Frames(30);
		Assert.Equal(GameDef.getDefaultBodyId(GameDef.E_CHARA.KAITO), Data.CharaData.getCharaData(GameDef.E_CHARA.KAITO).BODY_ID);
		Keys(host, "I", "L");
		host.Frames(30);
		foreach (GameDef.E_CHARA c in new[] { GameDef.E_CHARA.MIKU, GameDef.E_CHARA.RIN, GameDef.E_CHARA.LEN, GameDef.E_CHARA.LUKA, GameDef.E_CHARA.MEIKO, GameDef.E_CHARA.KAITO })
			Assert.Equal("Body_000", Data.CharaData.getCharaData(c).BODY_ID);
		NoException(host);
	}

	// ---------------------------------------------------------------- data menu, play data, gallery

	[Fact]
	public void TheDataMenuShowsTheRateAndThePlayDataTheClearedCountsPerStageGroup()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log, clears: new[] { "Q1_001", "Q1_002" });
		Data.StageData.getStageData("Q1_001").NO_HINT = 1;
		Data.CommonData.getData().PLAY_TIME = 2 * 3600;
		ToScene(host, 4, "DataMenu");
		Assert.EndsWith("%", Text(Object.FindObjectOfType<DataMenu>(), "txtAcquisitionRate"));
		// down to the play data
		Keys(host, "S", "L");
		Until(host, "PlayData");
		PlayData_Data page = Object.FindObjectOfType<PlayData_Data>();
		PS_PuzzlePlayData[] rows = (PS_PuzzlePlayData[])TestHost.Get(page, "stageData");
		Assert.Equal(7, rows.Length);
		Assert.Equal("2/60", Text(rows[0], "txtQuestion"));
		Assert.Equal("3/180", Text(rows[0], "txtMission"));
		Assert.Equal("0/15", Text(rows[1], "txtQuestion"));
		Assert.StartsWith("02:00:", Text(page, "txtPlayTime"));
		Keys(host, "K");
		Until(host, "DataMenu");
		NoException(host);
	}

	/// <summary>Main menu -> data menu -> gallery, with the keys.</summary>
	static PS_GalleryMng ToGallery(out GameHost host)
	{
		host = TestHost.ToMainMenu(out StringWriter log);
		ToScene(host, 4, "DataMenu");
		Keys(host, "L");
		Until(host, "Gallery");
		return Object.FindObjectOfType<PS_GalleryMng>();
	}

	[Fact]
	public void TheGalleryShowsAnIllustrationACostumeTurnedBothWaysAndAFurnitureInItsColours()
	{
		PS_GalleryMng mng = ToGallery(out GameHost host);
		// the first illustration (the title's, with every save)
		Keys(host, "L");
		host.Frames(30);
		Assert.True(mng.IsDisplayDetail);
		Keys(host, "K");
		host.Frames(30);
		Assert.False(mng.IsDisplayDetail);
		// R2: the body costumes; the first cell's detail turns right, then left past the first character
		Keys(host, "O");
		host.Frames(30);
		Assert.Equal(PS_GalleryMng.E_TAB.BODY_COSTUME, TestHost.Get(mng, "currentTab"));
		PS_DetailCostume cos = (PS_DetailCostume)TestHost.Get(TestHost.Get(mng, "bodyPage"), "detail");
		Keys(host, "L");
		host.Frames(30);
		Assert.True(cos.IsOpen);
		Assert.Equal(GameDef.E_CHARA.MIKU, TestHost.Get(cos, "currentChara"));
		Keys(host, "D");
		Assert.Equal(GameDef.E_CHARA.RIN, TestHost.Get(cos, "currentChara"));
		Keys(host, "A", "A");
		Assert.Equal(GameDef.E_CHARA.KAITO, TestHost.Get(cos, "currentChara"));
		Keys(host, "K");
		host.Frames(30);
		Assert.False(cos.IsOpen);
		// L2 twice: the furniture; the desk's first design, whose first colour every save owns
		Keys(host, "Q");
		host.Frames(30);
		Keys(host, "Q");
		host.Frames(30);
		Assert.Equal(PS_GalleryMng.E_TAB.FURNITURE, TestHost.Get(mng, "currentTab"));
		PS_DetailFurniture detail = (PS_DetailFurniture)TestHost.Get(TestHost.Get(mng, "furniturePage"), "detail");
		Keys(host, "L");
		host.Frames(30);
		Assert.True(detail.IsOpen);
		Image notHas = (Image)TestHost.Get(detail, "imgNotHas");
		Assert.False(notHas.gameObject.activeSelf);
		// right: the second colour, not owned; left twice wraps to the last colour
		Keys(host, "D");
		Assert.Equal(FurnitureSaveData.E_COLOR.RIN, TestHost.Get(detail, "currentColor"));
		Assert.True(notHas.gameObject.activeSelf);
		PS_FurnitureColorIcon[] icons = (PS_FurnitureColorIcon[])TestHost.Get(detail, "colorIcons");
		Assert.Equal(new[] { false, true }, icons.Take(2).Select(i => ((GameObject)TestHost.Get(i, "iconOn")).activeSelf));
		// each colour shows its own picture: the owned first one the furniture's, the others the not-owned one
		Assert.Equal(new[] { "Furniture_01_01", "spNotHave" }, icons.Take(2).Select(i => ((Image[])TestHost.Get(i, "imgFurnitures"))[0].sprite.name));
		Keys(host, "A", "A");
		Assert.Equal(FurnitureSaveData.E_COLOR.BLACK, TestHost.Get(detail, "currentColor"));
		Keys(host, "K");
		host.Frames(30);
		Assert.False(detail.IsOpen);
		Keys(host, "K");
		Until(host, "DataMenu");
		NoException(host);
	}

	/// <summary>The keys to a cell not owned; A there plays cancel and opens no detail.</summary>
	static void ANotOwnedCellOnlyPlaysCancel(GameHost host, PS_GalleryMng mng, string page, params string[] keys)
	{
		Keys(host, keys);
		PS_NavOptimizeButton cell = ((Button)TestHost.Get(TestHost.Get(mng, page), "btnSelect")).GetComponent<PS_NavOptimizeButton>();
		Assert.True(((Image)TestHost.Get(cell, "imgNotHave")).enabled);
		Keys(host, "L");
		host.Frames(30);
		Assert.Equal("SE_Cancel", LastSe());
		Assert.False(mng.IsDisplayDetail);
	}

	[Fact]
	public void ACostumeOrAFurnitureNotOwnedOnlyPlaysCancel()
	{
		PS_GalleryMng mng = ToGallery(out GameHost host);
		// R2: the body costumes; the second row's first costume after the six characters' own and the first outfit
		Keys(host, "O");
		host.Frames(30);
		ANotOwnedCellOnlyPlaysCancel(host, mng, "bodyPage", "D", "D", "D", "D", "S");
		// L2 twice: the furniture, the owned ones (one per part) first; R1 twice: the first not owned
		Keys(host, "Q");
		host.Frames(30);
		Keys(host, "Q");
		host.Frames(30);
		Assert.Equal(PS_GalleryMng.E_TAB.FURNITURE, TestHost.Get(mng, "currentTab"));
		ANotOwnedCellOnlyPlaysCancel(host, mng, "furniturePage", "U", "U");
	}

	[Fact]
	public void BackFromAFurnitureDetailShowsThePageOfTheFurnitureLastViewed()
	{
		PS_GalleryMng mng = ToGallery(out GameHost host);
		PS_GalleryFurniturePage page = (PS_GalleryFurniturePage)TestHost.Get(mng, "furniturePage");
		// L2 from the first tab wraps to the furniture tab; the first cell's detail, then R1 through twelve owned designs
		Keys(host, "Q");
		host.Frames(30);
		Keys(host, "L");
		host.Frames(30);
		Assert.True(mng.IsDisplayDetail);
		for (int i = 0; i < 12; i++) Keys(host, "U");
		// the detail's Back button
		host.Execute("call PS_GalleryFurniturePage.onClick Back");
		host.Frames(10);
		Assert.False(mng.IsDisplayDetail);
		Assert.Equal(1, ((PS_PageScrollLoop)TestHost.Get(page, "scroll")).CurrentPage);
	}

	// ---------------------------------------------------------------- house and poster

	static int Desk(HouseSaveData.E_DATA_NO set) { return Data.HouseData.getHouseData((int)set).getType(PS_RoomParts.E_PARTS.DESK); }

	[Fact]
	public void AFurnitureTypePlacedAndAFavouriteLayoutLoadBackAndAreKeptAfterARestart()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		// a desk design won in a puzzle
		Data.FurnitureData.setGetFlag("Furniture_01_02");
		ToScene(host, 5, "ItemMenu");
		Keys(host, "L");
		Until(host, "PreviewHouse");
		// A on the first slot (the desk), then right to its second type and A
		Keys(host, "L");
		host.Frames(30);
		Keys(host, "D", "L");
		host.Frames(30);
		Assert.Equal(2, Desk(HouseSaveData.E_DATA_NO.THIS));
		// START: the favourites; X stores the layout in set 1
		Keys(host, "Enter");
		host.Frames(30);
		Keys(host, "I");
		Assert.Equal(2, Desk(HouseSaveData.E_DATA_NO.SET_1));
		Keys(host, "K");
		host.Frames(30);
		// the first desk again, then A on set 1 brings the stored layout back
		Keys(host, "L");
		host.Frames(30);
		Keys(host, "A", "L");
		host.Frames(30);
		Assert.Equal(1, Desk(HouseSaveData.E_DATA_NO.THIS));
		Keys(host, "Enter");
		host.Frames(30);
		Keys(host, "L");
		host.Frames(30);
		Assert.Equal(2, Desk(HouseSaveData.E_DATA_NO.THIS));
		// loading closed the favourites
		Keys(host, "K");
		Until(host, "ItemMenu");
		Keys(host, "K");
		TestHost.FramesUntil(host, () => Object.FindObjectOfType<MainMenu>() != null && Object.FindObjectOfType<MainMenu>().IS_PLAY, 600);
		PS_RoomParts desk = Object.FindObjectOfType<PS_Room>().GetComponentsInChildren<PS_RoomParts>().First(p => p.Parts == PS_RoomParts.E_PARTS.DESK);
		Assert.Equal(2, desk.Type);
		NoException(host);

		Restart(host);
		Assert.Equal(2, Desk(HouseSaveData.E_DATA_NO.THIS));
		Assert.Equal(2, Desk(HouseSaveData.E_DATA_NO.SET_1));
	}

	[Fact]
	public void AChosenPosterHangsInTheRoomAndIsKeptAfterARestart()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		// an illustration won in a puzzle
		Data.IllustSaveData.setIsGet("Illust_Title_2");
		ToScene(host, 5, "ItemMenu");
		Keys(host, "D", "L");
		Until(host, "Poster");
		// right to the second picture, A
		Keys(host, "D", "L");
		host.Frames(30);
		Assert.Equal("Illust_Title_2", Data.HouseData.getHouseData(0).getPosterType());
		// the poster hung now is credited beside the preview
		Assert.Equal(Data.IllustTable.getWritter("Illust_Title_2"), Text(TestHost.Get(Object.FindObjectOfType<Poster>(), "settingData"), "txtWritter"));
		Keys(host, "K");
		Until(host, "ItemMenu");
		Keys(host, "K");
		TestHost.FramesUntil(host, () => Object.FindObjectOfType<MainMenu>() != null && Object.FindObjectOfType<MainMenu>().IS_PLAY, 600);
		PS_MainMenuPoster poster = Object.FindObjectOfType<PS_Room>().GetComponentInChildren<PS_MainMenuPoster>();
		Assert.EndsWith("Illust_Title_2", ((Image)TestHost.Get(poster, "imgPoster")).sprite.name);
		NoException(host);

		Restart(host);
		Assert.Equal("Illust_Title_2", Data.HouseData.getHouseData(0).getPosterType());
	}

	[Fact]
	public void ALockedSlotAndATypeNotOwnedAreRefused()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		ToScene(host, 5, "ItemMenu");
		Keys(host, "L");
		Until(host, "PreviewHouse");
		PreviewHouse scene = Object.FindObjectOfType<PreviewHouse>();
		// the desk's second type, not owned
		Keys(host, "L");
		host.Frames(30);
		Assert.True(scene.typeMenu.IsOpen);
		Keys(host, "D", "L");
		Assert.Equal("SE_Cancel", LastSe());
		Assert.Equal(1, Desk(HouseSaveData.E_DATA_NO.THIS));
		Keys(host, "K");
		host.Frames(30);
		// R1: the next page's first slot, the 13th, opened only at house level 1
		Keys(host, "U");
		host.Frames(30);
		Keys(host, "L");
		host.Frames(30);
		Assert.Equal("SE_Cancel", LastSe());
		Assert.False(scene.typeMenu.IsOpen);
		NoException(host);
	}
}

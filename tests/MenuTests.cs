// Menus: characters, costumes and favourites, the data menu with the gallery and the play data, the house
// with its favourite layouts, and the poster: each reached from the main menu with the keys, through the
// scene and prefab content the host applies. Tests set only the player's save state.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static object Get(object o, string field)
	{
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(o);
		}
		throw new System.MissingFieldException(o.GetType().Name, field);
	}

	static string Text(object o, string field) { return ((TMPro.TextMeshProUGUI)Get(o, field)).text; }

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
		List<PS_WalkChara> walkers = (List<PS_WalkChara>)Get(Object.FindObjectOfType<PS_RoomCharaArrangement>(), "charaList");
		Assert.Equal(GameDef.E_CHARA.RIN, Get(walkers[0], "charaType"));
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
		Keys(host, "L");
		Assert.Equal("Head_000", Data.CharaData.getCharaData(GameDef.E_CHARA.RIN).HEAD_ID);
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
}

// Music player and BGM settings. Where a scene or prefab value stops a run from the start, the test sets
// only what the inspector would hold; audio is blank, so the player's state and the save show the result.
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MusicTests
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

	static void Set(object o, string field, object value)
	{
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
		throw new System.MissingFieldException(o.GetType().Name, field);
	}

	static T Child<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.GetComponent<T>();
	}

	static AudioSource Bgm { get { return Singleton<GS_AudioMng>.Instance.audioBGM; } }
	static GameData Data { get { return Singleton<GameData>.Instance; } }

	/// <summary>What a song row prefab holds: an open and a lock icon per singer, in character order.</summary>
	internal static void FillSingerIcons(PS_SingerIcon singer)
	{
		PS_SingerIcon.Icon[] icons = new PS_SingerIcon.Icon[6];
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i] = new PS_SingerIcon.Icon();
			Set(icons[i], "charaId", i);
			Set(icons[i], "iconOpen", Child<Image>(singer.transform, "Open_" + i));
			Set(icons[i], "iconLock", Child<Image>(singer.transform, "Lock_" + i));
		}
		Set(singer, "icons", icons);
	}

	/// <summary>What the scene holds: a singer icon per character on the row prefab, a bar colour per character,
	/// a spectrum index per bar; the character prefab's hidden-part patterns (also on the copies pooled at boot).</summary>
	static void FillMusicScene(Music music)
	{
		GameObject row = (GameObject)Get(Get(music, "songList"), "prefMenuItem");
		FillSingerIcons((PS_SingerIcon)Get(row.GetComponent<PS_SongListItem>(), "singerIcon"));
		PS_ViewSpectrum view = (PS_ViewSpectrum)Get(music, "viewSpectrum");
		Set(view, "barColor", Enumerable.Range(0, 6).Select(i => new PS_ViewSpectrum.GradientColor()).ToArray());
		Set(view, "indices", new int[((Image[])Get(view, "bar")).Length]);
		GameObject chara = (GameObject)SingletonMono<GS_AddressablesMng>.Instance.getData(GameDef.getCharaPrefabKey(Data.CommonData.getSelectCharacter()));
		foreach (Transform t in SingletonMono<GS_ObjectPool>.Instance.transform.Cast<Transform>().Where(t => t.name == chara.name + "(Clone)").Append(chara.transform))
			Set(t.GetComponent<PS_PartsController>(), "pattern", Enumerable.Range(0, 3).Select(i =>
			{
				PS_PartsController.HiddenPattern p = new PS_PartsController.HiddenPattern();
				Set(p, "pattern", new PS_PartsController.HiddenParts[0]);
				return p;
			}).ToArray());
	}

	/// <summary>Boot -> Title, then the main menu's change to MUSIC; the scene values are set as the scene is made.</summary>
	static Music ToMusic(GameHost host, System.Action save = null)
	{
		host.Frames(400);
		if (save != null) save();
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.MUSIC);
		host.Frame();
		Music music = Object.FindObjectOfType<Music>();
		FillMusicScene(music);
		host.Frames(90);
		return music;
	}

	/// <summary>A key typed for one frame, then released.</summary>
	static void Tap(GameHost host, string key)
	{
		host.Press(key);
		host.Frame();
	}

	static string Text(object o, string field) { return ((TextMeshProUGUI)Get(o, field)).text; }

	/// <summary>Three stars: one puzzle cleared with no hints and no misses.</summary>
	static void ThreeStars()
	{
		Data.StageData.updateStageData(new U_STAGE { STAGE_ID = "Q1_001", IS_CLEAR = 1, NO_HINT = 1, MISSION_MISS = 1 });
	}

	[Fact]
	public void PlayPauseVocalAndPlayModes()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		Music music = ToMusic(host);
		MusicPlayerModel player = (MusicPlayerModel)Get(music, "musicPlayer");
		AudioSource sub = (AudioSource)Get(Get(music, "subBgm"), "audioSource");
		Tap(host, "L");
		Assert.True(player.IsPlaying);
		Assert.Equal("1_Sakura_onVo", Bgm.clip.name);
		Tap(host, "L");
		Assert.False(player.IsPlaying);
		Assert.False(Bgm.isPlaying);
		Assert.True(sub.isPlaying);
		// paused, the spectrum hands the bars a fresh flat spectrum on each fixed step
		PS_Spectrum spectrum = (PS_Spectrum)Get(music, "spectrum");
		float[] flat = spectrum.SpectrumData;
		host.Frames(3);
		Assert.NotSame(flat, spectrum.SpectrumData);
		Assert.Equal(512, spectrum.SpectrumData.Length);
		Tap(host, "L");
		Assert.True(Bgm.isPlaying);
		Assert.False(sub.isPlaying);
		Bgm.clip.length = 200f;
		Bgm.time = 65f;
		host.Frame();
		Assert.Equal("01:05", Text(Get(music, "songInfo"), "txtPlayTime"));
		Tap(host, "J");
		Assert.Equal(MusicPlayerModel.E_MUSIC_TYPE.OFF_VOCAL, player.MusicType);
		Assert.Equal("1_Sakura_offVo", Bgm.clip.name);
		Tap(host, "I");
		Assert.Equal(MusicPlayerModel.E_PLAY_TYPE.ONE_REPEAT, player.PlayType);
		Tap(host, "I");
		Assert.Equal(MusicPlayerModel.E_PLAY_TYPE.SHUFFLE, player.PlayType);
		Tap(host, "I");
		Assert.Equal(MusicPlayerModel.E_PLAY_TYPE.SEQUENTIAL, player.PlayType);
		host.Frames(60);
		Assert.Equal(1f, Time.timeScale);
		Tap(host, "K");
		host.Frames(120);
		Assert.Contains("[scene] MainMenu", log.ToString());
		Assert.False(Singleton<GS_AudioMng>.Instance.isLoadAudioClip("1_Sakura_onVo"));
	}

	[Fact]
	public void AtTheSongsEndTheNextOpenSongPlaysOrTheSameOneRepeats()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		Music music = ToMusic(host, () => Data.MusicSaveData.setIsOpen("3", true));
		Tap(host, "L");
		Bgm.Stop();
		host.Frames(40);
		Assert.Equal("3_Umi_onVo", Bgm.clip.name);
		Assert.Equal(3, ((PS_SongList)Get(music, "songList")).getCurrentPlayId());
		Tap(host, "I");
		Bgm.Stop();
		host.Frames(40);
		Assert.Equal("3_Umi_onVo", Bgm.clip.name);
		Assert.True(Bgm.isPlaying);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void StarsUnlockASongAndTheNextCostsMore()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		Music music = ToMusic(host, ThreeStars);
		Tap(host, "S");
		Assert.Equal(2, ((PS_SongList)Get(music, "songList")).getCurrentSelectId());
		Assert.Equal("Unlock", Text(music, "txtGuideBtnA"));
		Tap(host, "L");
		Assert.Contains("[window] Win_CheckOpenMusic opened", log.ToString());
		host.Frames(30);
		host.Call("Win_CheckOpenMusic.onClick", "1");
		host.Frames(30);
		Assert.Contains("[window] Win_CheckOpenMusic closed", log.ToString());
		Assert.True(Data.MusicSaveData.isOpen("2"));
		Assert.Equal(2, Data.MusicSaveData.MusicLv);
		Assert.Equal("Play", Text(music, "txtGuideBtnA"));
		Assert.Equal("6", ((TextMeshProUGUI[])Get(((PS_SongList)Get(music, "songList")).getCurrentSelect(), "txtCost"))[0].text);
		Assert.True(SteamStandIn.Achievements["MUSIC_FAN"]);
		Tap(host, "S");
		Tap(host, "L");
		Assert.Contains("[window] Win_NotEnoughStar opened", log.ToString());

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.True(Data.MusicSaveData.isOpen("2"));
		Assert.False(Data.MusicSaveData.isOpen("3"));
	}

	/// <summary>The live copy of a scene or page script, active or hidden.</summary>
	static T Live<T>() where T : Component
	{
		return EngineLoop.AllObjects.Where(go => EngineLoop.GetSceneHandle(go) != EngineLoop.PrefabSceneHandle)
			.SelectMany(go => go.GetComponents<T>()).FirstOrDefault();
	}

	/// <summary>What the sound page holds: its two tabs, the volume rows (BGM, SE); on the BGM tab a button per
	/// slot, the two reset rows and the list's row prefabs.</summary>
	internal static void FillSoundPage()
	{
		GameObject page = (GameObject)EngineAssets.Load("Settings_Sound", typeof(Object));
		PS_TabController tab = (PS_TabController)Get(page.GetComponent<Settings_Sound>(), "tab");
		Set(tab, "tabIcons", new[] { Child<PS_TabIcon>(tab.transform, "Tab_Volume"), Child<PS_TabIcon>(tab.transform, "Tab_Bgm") });
		PS_VolumeMenu volume = (PS_VolumeMenu)Get(page.GetComponent<Settings_Sound>(), "volMenu");
		PS_VolumeSetting bgm = Child<PS_VolumeSetting>(volume.transform, "BGM");
		PS_VolumeSetting se = Child<PS_VolumeSetting>(volume.transform, "SE");
		Set(se, "itemType", SettingSaveData.E_VOLUME.SE_VOL);
		Set(volume, "items", new PS_BaseSettingMenuItem[] { bgm, se });
		Set(volume, "volume", new[] { bgm, se });
		PS_BgmSettingMenu menu = (PS_BgmSettingMenu)Get(page.GetComponent<Settings_Sound>(), "bgmMenu");
		PS_BgmList list = (PS_BgmList)Get(menu, "bgmList");
		System.Collections.Generic.List<PS_BtnSettingBgm> items = new System.Collections.Generic.List<PS_BtnSettingBgm>();
		for (int i = 0; i < (int)SettingSaveData.E_BGM_SETTING.MAX + 2; i++)
		{
			SettingSaveData.E_BGM_SETTING slot = (SettingSaveData.E_BGM_SETTING)System.Math.Min(i, (int)SettingSaveData.E_BGM_SETTING.MAX);
			PS_BtnSettingBgm item = Child<PS_BtnSettingBgm>(menu.transform, "Item_" + i);
			Set(item, "itemType", slot);
			Set(item, "bgmList", list);
			if (slot == SettingSaveData.E_BGM_SETTING.MAX) Set(item, "resetType", PS_BtnSettingBgm.E_RESET_TYPE.E_PUZZLE + (i - (int)slot));
			items.Add(item);
		}
		Set(menu, "items", items);
		Set(menu, "btnSelect", items[0].GetComponent<Button>());
		foreach (string field in new[] { "prefMenuItem", "prefMenuItemShuffle" })
		{
			GameObject row = (GameObject)Get(list, field);
			row.name = "BgmItem";
			FillSingerIcons((PS_SingerIcon)Get(row.GetComponent<PS_BgmListItem>(), "singerIcon"));
		}
	}

	[Fact]
	public void TheBgmChosenForASlotInTheTypeWindowIsSavedWithItsAchievement()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(400);
		Data.MusicSaveData.setIsOpen("3", true);
		Data.SettingData.setBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU, "3_Umi_loop");
		FillSoundPage();
		Data.TransitionPage = Settings.E_PAGE.SOUND;
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.SETTINGS);
		host.Frames(90);
		host.Call("Settings_Sound.onClock", "Tab_Bgm");
		PS_BgmSettingMenu menu = Live<PS_BgmSettingMenu>();
		PS_BgmList list = (PS_BgmList)Get(menu, "bgmList");
		System.Collections.Generic.List<PS_BtnSettingBgm> items = (System.Collections.Generic.List<PS_BtnSettingBgm>)Get(menu, "items");
		// A on the first slot: its button runs the slot's open
		items[0].open();
		host.Frames(30);
		Assert.True(list.IsOpen);
		Assert.Equal("1_Sakura_loop", Bgm.clip.name);
		Tap(host, "S");
		Tap(host, "S");
		Assert.Equal(3, list.getCurrentSelectId());
		Assert.Equal("3_Umi_loop", Bgm.clip.name);
		Tap(host, "L");
		host.Frames(30);
		Assert.Contains("[window] Win_SelectMusicType opened", log.ToString());
		host.Call("Win_SelectMusicType.onClick", "2");
		host.Frames(30);
		Assert.Equal("3_Umi_offVo", Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.PUZZLE_MIKU));
		Assert.True(Live<Settings>().IS_CHANGE_BGM);
		// the main menu's reset row puts that slot back to its default after the confirm window
		items[items.Count - 1].open();
		host.Frames(30);
		host.Call("Win_Confirm.onClick", "1");
		host.Frames(30);
		Assert.Equal("00_0_loop", Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU));
		Assert.Equal("3_Umi_offVo", Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.PUZZLE_MIKU));
		Live<Settings>().onClick(Live<Settings>().transform.Find("Back").gameObject);
		host.Frames(90);
		Assert.True(SteamStandIn.Achievements["FAVORITE_SONG"]);

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.Equal("3_Umi_offVo", Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.PUZZLE_MIKU));
		Assert.Equal("00_0_loop", Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU));
	}

	/// <summary>The main menu's scene BGM controller, as the scene holds it.</summary>
	static PS_SceneBgmController MainMenuBgm()
	{
		PS_SceneBgmController bgm = new GameObject("sceneBgm").AddComponent<PS_SceneBgmController>();
		Set(bgm, "eScene", Conf_Game.E_SCENE.MAIN_MENU);
		bgm.initBgm();
		bgm.playBgm();
		return bgm;
	}

	[Fact]
	public void SceneBgmPlaysTheSlotsKeyOrShufflesTheOpenSongs()
	{
		GameHost host = TestHost.Start(out StringWriter log);
		host.Frames(400);
		Data.SettingData.setBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU, "3_Umi_offVo");
		PS_SceneBgmController bgm = MainMenuBgm();
		Assert.Equal("3_Umi_offVo", Bgm.clip.name);
		Assert.Equal(3, bgm.BgmId);
		bgm.stopBgm(0f);
		bgm.releaseBgm();

		Data.MusicSaveData.setIsOpen("4", true);
		Data.MusicSaveData.setIsOpen("6", true);
		Data.SettingData.setBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU, "00_0_offVo");
		bgm = MainMenuBgm();
		int first = bgm.BgmId;
		string firstKey = Bgm.clip.name;
		Assert.Contains(first, new[] { 1, 4, 6 });
		Assert.Equal(Data.MusicTable.getResourceKey(first) + "_offVo", firstKey);
		// the song ends: its clip is unloaded and the next song of the shuffle plays
		Bgm.Stop();
		for (int i = 0; i < 40; i++) { bgm.updateBgm(); host.Frame(); }
		Assert.False(Singleton<GS_AudioMng>.Instance.isLoadAudioClip(firstKey));
		Assert.NotEqual(first, bgm.BgmId);
		Assert.Contains(bgm.BgmId, new[] { 1, 4, 6 });
		Assert.Equal(Data.MusicTable.getResourceKey(bgm.BgmId) + "_offVo", Bgm.clip.name);
		string secondKey = Bgm.clip.name;
		bgm.stopBgm(0f);
		bgm.releaseBgm();
		Assert.False(Singleton<GS_AudioMng>.Instance.isLoadAudioClip(secondKey));
	}
}

// Music player and BGM settings, reached from the main menu as typed, through the scene and prefab content the
// host applies. Audio is blank, so the player's state, the BGM source's clip and the save show the result.
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MusicTests
{
	static AudioSource Bgm { get { return Singleton<GS_AudioMng>.Instance.audioBGM; } }
	static GameData Data { get { return Singleton<GameData>.Instance; } }

	/// <summary>A key typed for one frame, then released.</summary>
	static void Tap(GameHost host, string key, int frames = 1)
	{
		host.Press(key);
		host.Frames(frames);
	}

	/// <summary>Main menu (with the given save state) -> Btn_Music as typed: D, D, L.</summary>
	static Music ToMusic(out GameHost host, out StringWriter log, System.Action save = null)
	{
		host = TestHost.ToMainMenu(out log);
		if (save != null) save();
		Tap(host, "D");
		Tap(host, "D");
		Tap(host, "L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Music"));
		host.Frames(90);
		return Object.FindObjectOfType<Music>();
	}

	static string Text(object o, string field) { return ((TextMeshProUGUI)TestHost.Get(o, field)).text; }

	/// <summary>Three stars: one puzzle cleared with no hints and no misses.</summary>
	static void ThreeStars()
	{
		Data.StageData.updateStageData(new U_STAGE { STAGE_ID = "Q1_001", IS_CLEAR = 1, NO_HINT = 1, MISSION_MISS = 1 });
	}

	[Fact]
	public void PlayPauseVocalAndPlayModes()
	{
		Music music = ToMusic(out GameHost host, out StringWriter log);
		MusicPlayerModel player = (MusicPlayerModel)TestHost.Get(music, "musicPlayer");
		AudioSource sub = (AudioSource)TestHost.Get(TestHost.Get(music, "subBgm"), "audioSource");
		Assert.Contains("txtTitle: \"Sakura Road\"", host.Show());
		// each song's row shows its own composer; the playing song's panel none yet
		Transform rows = (Transform)TestHost.Get(TestHost.Get(music, "songList"), "listParent");
		Assert.Equal(7, rows.Cast<Transform>().Select(r => Text(r.GetComponent<PS_SongListItem>(), "txtComposer")).Distinct().Count());
		Assert.Equal("", Text(TestHost.Get(music, "songInfo"), "txtComposer"));
		Tap(host, "L");
		Assert.True(player.IsPlaying);
		Assert.Equal("1_Sakura_onVo", Bgm.clip.name);
		Tap(host, "L");
		Assert.False(player.IsPlaying);
		Assert.False(Bgm.isPlaying);
		Assert.True(sub.isPlaying);
		// paused, the spectrum hands the bars a fresh flat spectrum on each fixed step
		PS_Spectrum spectrum = (PS_Spectrum)TestHost.Get(music, "spectrum");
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
		Assert.Equal("01:05", Text(TestHost.Get(music, "songInfo"), "txtPlayTime"));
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
		Tap(host, "K", 120);
		Assert.True(TestHost.SceneIs("MainMenu"));
		Assert.False(Singleton<GS_AudioMng>.Instance.isLoadAudioClip("1_Sakura_onVo"));
	}

	[Fact]
	public void AtTheSongsEndTheNextOpenSongPlaysOrTheSameOneRepeats()
	{
		Music music = ToMusic(out GameHost host, out StringWriter log, () => Data.MusicSaveData.setIsOpen("3", true));
		Tap(host, "L");
		Bgm.Stop();
		host.Frames(40);
		Assert.Equal("3_Umi_onVo", Bgm.clip.name);
		Assert.Equal(3, ((PS_SongList)TestHost.Get(music, "songList")).getCurrentPlayId());
		Tap(host, "I");
		Bgm.Stop();
		host.Frames(40);
		Assert.Equal("3_Umi_onVo", Bgm.clip.name);
		Assert.True(Bgm.isPlaying);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ATimedEventFiresOnceANewListKeepsItsOrderAndAllLockedSongsEndTheSkip()
	{
		Music music = ToMusic(out GameHost host, out StringWriter log);
		MusicPlayerModel player = (MusicPlayerModel)TestHost.Get(music, "musicPlayer");
		Tap(host, "L");
		int fired = 0;
		player.registerDuringMusicEvent(new MusicPlayerModel.DuringSongEvent { eventStartTime = 0f, eventCallBack = () => fired++ });
		player.registerDuringMusicEvent(new MusicPlayerModel.DuringSongEvent { eventStartTime = 100f, eventCallBack = () => fired += 10 });
		host.Frames(3);
		Assert.Equal(1, fired);

		// the list removed as the scene leaves, then a new one: its order has the new list's one song
		player.removeMusicData();
		player.registerMusicData(new MusicPlayerModel.MusicData(3, "", "", false, "3_Umi"));
		player.play(3);
		player.previous();
		Assert.Equal("3_Umi_onVo", Bgm.clip.name);
		// every song locked: next and previous stop on a locked one and play none
		player.removeMusicData();
		player.registerMusicData(new MusicPlayerModel.MusicData(1, "", "", true, "1_Sakura"));
		player.registerMusicData(new MusicPlayerModel.MusicData(2, "", "", true, "2_Hoshi"));
		player.play(1);
		player.next();
		player.previous();
		Assert.Equal("1_Sakura_onVo", Bgm.clip.name);
	}

	[Fact]
	public void StarsUnlockASongAndTheNextCostsMore()
	{
		Music music = ToMusic(out GameHost host, out StringWriter log, ThreeStars);
		Tap(host, "S");
		Assert.Equal(2, ((PS_SongList)TestHost.Get(music, "songList")).getCurrentSelectId());
		Assert.Equal("Unlock", Text(music, "txtGuideBtnA"));
		Tap(host, "L", 30);
		Assert.Contains("[window] Win_CheckOpenMusic opened", log.ToString());
		Tap(host, "L", 30);
		Assert.Contains("[window] Win_CheckOpenMusic closed", log.ToString());
		Assert.True(Data.MusicSaveData.isOpen("2"));
		Assert.Equal(2, Data.MusicSaveData.MusicLv);
		Assert.Equal("Play", Text(music, "txtGuideBtnA"));
		Assert.Equal("6", ((TextMeshProUGUI[])TestHost.Get(((PS_SongList)TestHost.Get(music, "songList")).getCurrentSelect(), "txtCost"))[0].text);
		Assert.True(SteamStandIn.Achievements["MUSIC_FAN"]);
		// the next song costs 6: too few stars, and the notice closes on its one button
		Tap(host, "S");
		Tap(host, "L", 30);
		Assert.Contains("[window] Win_NotEnoughStar opened", log.ToString());
		Tap(host, "L", 30);
		Assert.Contains("[window] Win_NotEnoughStar closed", log.ToString());
		Assert.False(Data.MusicSaveData.isOpen("3"));
		Assert.Equal(1f, Time.timeScale);

		GameHost again = GameHost.Start(new HostOptions { InstallFolder = host.InstallFolder }, new StringWriter());
		again.Frames(120);
		Assert.True(Data.MusicSaveData.isOpen("2"));
		Assert.False(Data.MusicSaveData.isOpen("3"));
	}

	/// <summary>Main menu -> settings menu (Enter) -> sound page (L) -> BGM tab (R2 = O).</summary>
	static PS_BgmSettingMenu ToBgmSettings(GameHost host)
	{
		Tap(host, "Enter");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("SettingMenu"));
		host.Frames(60);
		Tap(host, "L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Settings"));
		host.Frames(90);
		Tap(host, "O", 30);
		return Object.FindObjectOfType<PS_BgmSettingMenu>();
	}

	[Fact]
	public void TheBgmChosenForASlotPlaysInItsSceneIsSavedAndResets()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		PS_BgmSettingMenu menu = ToBgmSettings(host);
		PS_BgmList list = (PS_BgmList)TestHost.Get(menu, "bgmList");
		// the main menu's slot is the eighth; A opens its list on the shuffle row, which previews a loop
		for (int i = 0; i < 7; i++) Tap(host, "S");
		Tap(host, "L", 30);
		Assert.True(list.IsOpen);
		Assert.Equal(0, list.getCurrentSelectId());
		Tap(host, "S", 30);
		Assert.Equal(1, list.getCurrentSelectId());
		Assert.Equal("1_Sakura_loop", Bgm.clip.name);
		Tap(host, "L", 30);
		Assert.Contains("[window] Win_SelectMusicType opened", log.ToString());
		// down to the version without vocals, which it previews
		Tap(host, "S", 5);
		Assert.Equal("1_Sakura_offVo", Bgm.clip.name);
		Tap(host, "L", 30);
		Assert.Equal("1_Sakura_offVo", Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU));
		Assert.False(list.IsOpen);
		// back saves (with its achievement); the main menu then plays it
		Tap(host, "K", 120);
		Assert.True(SteamStandIn.Achievements["FAVORITE_SONG"]);
		Tap(host, "K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("MainMenu"));
		host.Frames(30);
		Assert.Equal("1_Sakura_offVo", Bgm.clip.name);

		// kept after a restart; the last row resets the main menu's slot after the confirm window
		host = TestHost.ToMainMenu(out log, install: host.InstallFolder);
		Assert.Equal("1_Sakura_offVo", Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU));
		menu = ToBgmSettings(host);
		for (int i = 0; i < 9; i++) Tap(host, "S");
		Tap(host, "L", 30);
		Assert.Contains("[window] Win_Confirm opened", log.ToString());
		Tap(host, "L", 30);
		Assert.Equal(Config.music.DefaultSettingBGMs[(int)SettingSaveData.E_BGM_SETTING.MAIN_MENU], Data.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU));
	}

	[Fact]
	public void ASceneSlotOnShufflePlaysTheOpenSongsOneAfterAnother()
	{
		GameHost host = TestHost.ToMainMenu(out StringWriter log);
		Data.MusicSaveData.setIsOpen("4", true);
		Data.MusicSaveData.setIsOpen("6", true);
		Data.SettingData.setBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU, "00_0_offVo");
		// the music player and back: the main menu starts its slot again
		Tap(host, "D");
		Tap(host, "D");
		Tap(host, "L");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("Music"));
		host.Frames(90);
		Tap(host, "K");
		TestHost.FramesUntil(host, () => TestHost.SceneIs("MainMenu"));
		host.Frames(60);
		PS_SceneBgmController bgm = Object.FindObjectOfType<PS_SceneBgmController>();
		int first = bgm.BgmId;
		string firstKey = Bgm.clip.name;
		Assert.Contains(first, new[] { 1, 4, 6 });
		Assert.Equal(Data.MusicTable.getResourceKey(first) + "_offVo", firstKey);
		// the song ends: its clip is unloaded and the next song of the shuffle plays
		Bgm.Stop();
		host.Frames(40);
		Assert.False(Singleton<GS_AudioMng>.Instance.isLoadAudioClip(firstKey));
		Assert.NotEqual(first, bgm.BgmId);
		Assert.Contains(bgm.BgmId, new[] { 1, 4, 6 });
		Assert.Equal(Data.MusicTable.getResourceKey(bgm.BgmId) + "_offVo", Bgm.clip.name);
	}
}

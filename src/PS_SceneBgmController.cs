/*
 * Chooses and drives the background music for the scene set in eScene. initBgm reads that scene's
 * BGM key and sets the mode. A nonzero leading id plays one clip by key; an id of 0 selects
 * shuffle through a MusicPlayerModel or a queue kept by GameData. playBgm, updateBgm, stopBgm and
 * releaseBgm then branch on that mode, so initBgm has to come first.
 */
using UnityEngine;

// MainMenuScene, PuzzleSceneのシーン切り替えのときのBGM処理
public class PS_SceneBgmController : MonoBehaviour
{
	public enum E_MODE { NORMAL, SHUFFLE, LOOP_SHUFFLE, }


	/// <summary>
	/// Id of the track now playing; shuffle playback updates it through OnPlaySong.
	/// </summary>
	public int BgmId { get; private set; }
    E_MODE mode;
	MusicPlayerModel musicPlayer;
    [SerializeField]
    Conf_Game.E_SCENE eScene;
    // ノーマルモードはbgmKeyで判別
    string bgmKey;

	public void initBgm()
	{
        switch(eScene)
		{
            case Conf_Game.E_SCENE.MAIN_MENU:
                _initMainMenu();
                break;
            case Conf_Game.E_SCENE.PUZZLE:
                _initPuzzle();
                break;
		}
	}

    public void updateBgm()
	{
		// Only the shuffle player is ticked; the other modes do nothing here.
		if (mode == E_MODE.SHUFFLE)
		{
            musicPlayer.update();
		}
	}

    public void playBgm()
	{
        if(mode == E_MODE.SHUFFLE)
		{
            musicPlayer.playRadom();
        }
        else if(mode == E_MODE.LOOP_SHUFFLE)
		{
            // Each call takes the next id from the scene's queue built by _setupShuffleLoop, then
            // plays its "<resource key>_loop" clip.
            if (Conf_Game.E_SCENE.MAIN_MENU == eScene)
            {
                BgmId = Singleton<GameData>.Instance.getMainMenuNextShufflePlayBgmId();
            }
            else if(Conf_Game.E_SCENE.PUZZLE == eScene)
			{
                BgmId = Singleton<GameData>.Instance.getPuzzleNextShufflePlayBgmId();
            }

			string sKey = Singleton<GameData>.Instance.MusicTable.getResourceKey(BgmId);
			sKey = string.Format("{0}_loop", sKey);
			// GAMEなので切り替わっているはず
			Singleton<GS_AudioMng>.Instance.loadAudioClip(sKey);
			Singleton<GS_AudioMng>.Instance.setBgmLoop(true);
			Singleton<GS_AudioMng>.Instance.playBGM(sKey, GS_AudioMng.E_BGM_LOOP_MODE.NONE);
		}
		else
		{
            Singleton<GS_AudioMng>.Instance.playBGM(bgmKey);
        }
    }

	public void stopBgm(float fadeTime = 0.5f)
	{
        if (mode == E_MODE.SHUFFLE)
        {
            musicPlayer.stop(fadeTime);
        }
        else
        {
            // LOOP_SHUFFLE and NORMAL both stop through the audio manager.
            Singleton<GS_AudioMng>.Instance.stopBGM(fadeTime);
        }
    }
    
    public void releaseBgm()
    {
        if (mode == E_MODE.SHUFFLE)
        {
            Singleton<GameData>.Instance.unloadAllBGM();
        }
        else
        {
            // 次のシーンに消す音かどうか
            Singleton<GS_AudioMng>.Instance.unloadAudioClip(bgmKey);
        }
        // Looping is left on after release in every mode.
        Singleton<GS_AudioMng>.Instance.setBgmLoop(true);
    }
    //------------------------------------

    void _initMainMenu()
	{
        // key
        bgmKey = Singleton<GameData>.Instance.SettingData.getBgmKey(SettingSaveData.E_BGM_SETTING.MAIN_MENU);

        // The first underscore-separated field is the id, and a non-numeric field makes int.Parse
        // throw. For id 0, e.g. "0_x_loop", the third field picks the mode. Fewer than three
        // fields throws, and an unknown third field leaves mode unchanged.
        BgmId = int.Parse(bgmKey.Split('_')[0]);
        // Noneは特殊設定
        if (BgmId == 0)
		{
            string param = bgmKey.Split('_')[2];
            switch (param)
            {
                case "onVo":
                    _setupShuffle(MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL);
                    break;

                case "offVo":
                    _setupShuffle(MusicPlayerModel.E_MUSIC_TYPE.OFF_VOCAL);
                    break;
                case "loop":
                    _setupShuffleLoop();
                    break;
            }
		}
		else
		{
            mode = E_MODE.NORMAL;
            Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey);
        }

    }

	void _initPuzzle()
	{
		// ゲームで使用する楽曲は1曲しかないので特殊
		bgmKey = Singleton<GameData>.Instance.getCurrentStageBgmKey();
		BgmId = int.Parse(bgmKey.Split('_')[0]);
		// mode is not assigned on the nonzero path here, so it keeps its previous value, NORMAL
		// for a fresh component.
		if (BgmId == 0)
		{
			string param = bgmKey.Split('_')[2];
			switch (param)
			{
				case "onVo":
					_setupShuffle(MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL);
					break;

				case "offVo":
					_setupShuffle(MusicPlayerModel.E_MUSIC_TYPE.OFF_VOCAL);
					break;
				case "loop":
                    _setupShuffleLoop();
					break;
			}
		}
		else
		{
            //ゲーム側でもセットアップされている
            Singleton<GS_AudioMng>.Instance.loadAudioClip(bgmKey);
        }
    }

    void _setupShuffle(MusicPlayerModel.E_MUSIC_TYPE type)
	{
        mode = E_MODE.SHUFFLE;

        musicPlayer = new MusicPlayerModel();
        musicPlayer.setup(MusicPlayerModel.E_PLAY_TYPE.SHUFFLE, type, 0.5f, true);
        // OnPlaySong keeps BgmId following the shuffle.
        musicPlayer.onPlaySong += OnPlaySong;

		// リスト作成
		var tableDatas = Singleton<GameData>.Instance.MusicTable.getTableData();
		foreach (var key in tableDatas.Keys)
		{
			// Only unlocked songs are registered, so locked ones never come up in shuffle.
			bool isLock = !Singleton<GameData>.Instance.MusicSaveData.isOpen(key);
			// Table values are cast directly: ID must be stored as a string and Chara as a byte,
			// or the cast throws.
			int id = int.Parse((string)tableDatas[key]["ID"]);
			string title = (string)tableDatas[key]["Title"];
			string composer = (string)tableDatas[key]["Composer"];
			byte chara = (byte)tableDatas[key]["Chara"];
			string assetKey = (string)tableDatas[key]["ResourceKey"];
			if (isLock == false)
			{
				MusicPlayerModel.MusicData data = new MusicPlayerModel.MusicData(id, composer, title, isLock, assetKey);

				musicPlayer.registerMusicData(data);
			}
		}
		// The play type is set again once the list is filled.
		musicPlayer.setPlayType(MusicPlayerModel.E_PLAY_TYPE.SHUFFLE);
	}
    // シャッフルで曲が変わったときのイベント
	void OnPlaySong(MusicPlayerModel.MusicData data)
	{
        BgmId = data.Id;
	}

    // Tableに入った曲を順番にループ再生させていく
    // シャッフルしているがノーマルモードから変わるときに最後に再生したBGMは除く
    void _setupShuffleLoop()
	{
        // The queue built here is consumed one id per playBgm call.
        mode = E_MODE.LOOP_SHUFFLE;

        // 開始時にシャッフル再生されるBGMのキューを生成する
        switch (eScene)
		{
            case Conf_Game.E_SCENE.MAIN_MENU:
                Singleton<GameData>.Instance.generateMainMenuBgmShuffleQueue();
                break;

            case Conf_Game.E_SCENE.PUZZLE:
                Singleton<GameData>.Instance.generatePuzzleBgmShuffleQueue();
                break;
		}
    }

}

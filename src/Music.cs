/*
 * Runs the music-player screen: it builds a song list from the music table, lets the player
 * browse, play, pause and unlock songs, and keeps the character, speaker, spectrum and labels in
 * step with playback. Awake sets defaults, Start loads resources and fills the list and the player
 * model, and Update drives a phase machine that moves from SETUP through FADE_IN and PLAY to
 * FADE_OUT. Player callbacks (_onPlaySong, _onUnpauseSong) refresh the visuals whenever playback
 * starts or resumes. While an unlock window is open, isWinOpenPausing records whether a song was
 * paused for it, so the window callback knows what to resume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections.Generic;

public class Music : SceneBase
{
	/// <summary>
	/// SETUP and FADE_IN each complete within a frame or wait on the fade, PLAY repeats every
	/// frame, and FADE_OUT ends at NONE, which Update ignores, so the scene stops processing after
	/// the scene change; MAX is never assigned here.
	/// </summary>
	private enum E_PHASE
	{
		NONE = 0,
		SETUP,
		FADE_IN,
		PLAY,
		FADE_OUT,

		MAX,
	};


	[SerializeField]
	private PS_SongList songList;

	[SerializeField]
	private PS_SongInfo songInfo;

	[SerializeField]
	private PS_Spectrum spectrum;

	[SerializeField]
	private PS_Speaker speaker;

	[SerializeField]
	private PS_ViewSpectrum viewSpectrum;

	[SerializeField]
	private PS_StageClearCounter missionCounter;

	[SerializeField]
	private TextMeshProUGUI txtMusicCounter;

	[SerializeField]
	private TextMeshProUGUI txtGuideBtnA;

	[SerializeField]
	private Transform charaPos;

	[SerializeField]
	private PS_BtnGuideController btnGuideController;

	[SerializeField]
	private PS_SubBgm subBgm;

	[SerializeField]
	private PS_FooterController footer;


	/// <summary>
	/// Created in Awake and configured and subscribed in Start; its IsPlaying flag decides most
	/// branches in input handling and button-text updates.
	/// </summary>
	private MusicPlayerModel musicPlayer;

	private PS_MusicChara chara;

	/// <summary>
	/// Local copy of the play mode, cycled by _changePlayType or set by _setPlayType, and always
	/// pushed to both the player and the info panel together.
	/// </summary>
	private MusicPlayerModel.E_PLAY_TYPE playType;

	/// <summary>
	/// Cycled by _changeMusicType; Start passes it to songInfo.init, so it must already be set in
	/// Awake.
	/// </summary>
	private MusicPlayerModel.E_MUSIC_TYPE musicType;

	private string bgmKey;

	/// <summary>
	/// Set only when an unlock-related window pauses a song that was playing; _onWindowClick reads
	/// it to resume the song rather than just the character, and _onUnpauseSong clears it.
	/// </summary>
	private bool isWinOpenPausing;

	private E_PHASE ePhase;

	/// <summary>
	/// Stays MAIN_MENU after Awake and is read by _updateFadeOut when switching scenes.
	/// </summary>
	private Conf_Game.E_SCENE eNextScene;

	/// <summary>
	/// Defaults are set here because Start reads playType, musicType and bgmKey when initialising
	/// the info panel and the sub BGM.
	/// </summary>
	private void Awake()
	{
		setup();
		setBgCanvas();
		setUiCanvas();

		ePhase = E_PHASE.SETUP;
		eNextScene = Conf_Game.E_SCENE.MAIN_MENU;

		musicPlayer = new MusicPlayerModel();
		playType = MusicPlayerModel.E_PLAY_TYPE.SEQUENTIAL;
		musicType = MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL;
		bgmKey = Config.music.getSceneBgmKey(Conf_Game.E_SCENE.MUSIC);
		isWinOpenPausing = false;
	}
	/// <summary>
	/// The player is set up and its callbacks subscribed before _generateMusicList registers songs
	/// and asks it to load clips.
	/// </summary>
	private void Start()
	{
		// 今回の画面で利用するラベルの読み込み
		SingletonMono<GS_AddressablesMng>.Instance.loadLabel("Music");

		// BGMの読み込み
		Singleton<GS_AudioMng>.Instance.loadAudioClip(this.bgmKey, GS_AudioMng.E_LOAD_TYPE.GAME);

		this.songList.init();
		this.songInfo.init(this.playType, this.musicType);
		this.btnGuideController.init();
		// Uses the same SEQUENTIAL and ON_VOCAL values that Awake stored in the fields, so the
		// player and the UI start in agreement.
		this.musicPlayer.setup(MusicPlayerModel.E_PLAY_TYPE.SEQUENTIAL, MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL, 0.5f, false);
		this.musicPlayer.onPlaySong += this._onPlaySong;
		this.musicPlayer.onStopSong += this._onStopSong;
		this.musicPlayer.onUnpauseSong += this._onUnpauseSong;

		this.missionCounter.setCountMusic();
		this._setHasMusicCount();
		this._generateMusicList();
		this._generateCharacter();
		this.speaker.init();
		this.subBgm.init(this.bgmKey);
	}
	/// <summary>
	/// Only one phase handler runs per frame; NONE and MAX match no case and do nothing.
	/// </summary>
	private void Update()
	{
		switch (this.ePhase)
		{
			case E_PHASE.SETUP:
				{
					this._updateSetup();
				}
				break;

			case E_PHASE.FADE_IN:
				{
					this._updateFadeIn();
				}
				break;

			case E_PHASE.PLAY:
				{
					this._updatePlay();
				}
				break;

			case E_PHASE.FADE_OUT:
				{
					this._updateFadeOut();
				}
				break;
		}
	}
	private void FixedUpdate()
	{
		// このタイミングで更新を行わないと波形がラグりながら動く
		this.spectrum.lateUpdate();
		// The view is updated after the spectrum in the same step, so it draws the values just
		// computed.
		this.viewSpectrum.lateUpdate();
	}

	/// <summary>
	/// Runs once, on the first Update after Start, binding the spectrum to the audio manager's BGM
	/// source and starting the sub BGM before the fade-in begins.
	/// </summary>
	private void _updateSetup()
	{
		// スペクトラムと紐づける
		this.spectrum.init(Singleton<GS_AudioMng>.Instance.audioBGM);
		this.viewSpectrum.init(this.spectrum);
		this.subBgm.play();

		// フェードイン開始
		SingletonMono<GS_FadeMng>.Instance.startFadeIn();
		this.ePhase = E_PHASE.FADE_IN;
	}
	/// <summary>
	/// Stays in FADE_IN until the fade manager reports no fade; the guide animation starts only
	/// after that.
	/// </summary>
	private void _updateFadeIn()
	{
		if(SingletonMono<GS_FadeMng>.Instance.isFade())
		{
			return;
		}

		// ボタンガイドのアニメーション再生
		this.btnGuideController.IsPlayAnim = true;

		this.ePhase = E_PHASE.PLAY;
	}
	/// <summary>
	/// The guide updates every frame, but while any window is shown only that window is updated, so
	/// input and the player's update are both skipped. Input checks form one else-if chain, so at
	/// most one action per frame, in the order A, X, Y, cancel, up, down. After input, the player
	/// is updated and the play time refreshed only while a song is playing.
	/// </summary>
	private void _updatePlay()
	{
		this.btnGuideController.update();

		// ウィンドウ表示中は処理しない
		if(Singleton<GS_WindowMng>.Instance.isDrawWindow())
		{
			GS_WindowBase window = Singleton<GS_WindowMng>.Instance.getCurrentWindow();
			window.update();
			return;
		}

		// Device type for player one, passed to every key check below.
		GS_Input.E_TYPE eType = GameInput.getInputType(GS_Input.E_TYPE.NO1);

		// 決定
		if(GameInput.getKeyDown(GS_Input.E_KEY.A, eType))
		{
			this._playAndPause();
		}
		// 再生モードの切替
		else if(GameInput.getKeyDown(GS_Input.E_KEY.X, eType))
		{
			this._changePlayType();
		}
		// ボーカル切り替え
		else if(GameInput.getKeyDown(GS_Input.E_KEY.Y, eType))
		{
			this._changeMusicType();
		}
		else if(GameInput.getCancelKey())
		{
			// 戻る判定
			this._backToMainMenu();
		}
		// 上
		else if(GameInput.getKeyRepeat(GS_Input.E_KEY.UP, eType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2) || GameInput.getMousePress(GS_Input.E_MOUSE.FORWARD, GS_Input.E_TYPE.NO1))
		{
			// The Up key or the mouse forward button moves the list with isDown true; both repeat
			// while held at the two gear rates.
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);
			this._moveList(isDown: true);
		}
		// 下
		else if(GameInput.getKeyRepeat(GS_Input.E_KEY.DOWN, eType, GS_Input.E_REPEAT.GEAR_1, GS_Input.E_REPEAT.GEAR_2) || GameInput.getMousePress(GS_Input.E_MOUSE.BACK, GS_Input.E_TYPE.NO1))
		{
			Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);
			this._moveList(isDown: false);
		}

		// プレイヤーの更新
		if(this.musicPlayer.IsPlaying)
		{
			// プレイヤー更新
			this.musicPlayer.update();

			// 再生時間の表示
			this.songInfo.setPlayTime(this.musicPlayer.getPlayTime());
		}
	}
	/// <summary>
	/// Waits for the fade-out, then frees the label, asks for a deferred BGM unload, drops the
	/// music data, restores BGM looping, returns the character to the pool and changes scene;
	/// setting NONE makes this run only once.
	/// </summary>
	private void _updateFadeOut()
	{
		// フェードアウト中は処理しない
		if(SingletonMono<GS_FadeMng>.Instance.isFade())
		{
			return;
		}

		// ラベルの破棄
		SingletonMono<GS_AddressablesMng>.Instance.releaseLabel("Music");

		// 現在のBGMの破棄依頼
		Singleton<GS_AudioMng>.Instance.unloadAudioClip(this.bgmKey, immediate:false);

		// 楽曲データの破棄
		this.musicPlayer.removeMusicData();

		// BGMのループを依頼
		Singleton<GS_AudioMng>.Instance.setBgmLoop(isLoop: true);

		// キャラの破棄
		this._releaseChara();

		// シーン切り替え
		Singleton<GameMain>.Instance.changeScene(this.eNextScene);

		this.ePhase = E_PHASE.NONE;
	}

	/// <summary>所持曲数の確認</summary>
	private int _checkHasSongCount()
	{
		// Counts the table keys that the save data reports as open; for example, 10 rows with 3
		// open give 3.
		IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> tableData = Singleton<GameData>.Instance.MusicTable.getTableData();

		// 解放されている曲数の取得
		int count = 0;
		foreach(string key in tableData.Keys)
		{
			if(Singleton<GameData>.Instance.MusicSaveData.isOpen(key))
			{
				++count;
			}
		}

		return count;
	}

	/// <summary>楽曲リストの作成</summary>
	private void _generateMusicList()
	{
		// 通常ステージすべてのスター数の合計を取得
		int sumStar = Singleton<GameData>.Instance.StageData.getSumStarByNormalStage();

		// Each row becomes one MusicData that is added both to the list UI and to the player, in
		// table order, so both hold the same songs.
		IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> tableData = Singleton<GameData>.Instance.MusicTable.getTableData();
		foreach(string key in tableData.Keys)
		{
			// 各データを取得
			int id = int.Parse((string)tableData[key]["ID"]);
			string title = (string)tableData[key]["Title"];
			string composer = (string)tableData[key]["Composer"];
			// Chara is held as a boxed byte; unboxing it as any other type throws
			// InvalidCastException.
			int charaId = (byte)tableData[key]["Chara"];
			string resourceKey = (string)tableData[key]["ResourceKey"];
			bool isLock = !Singleton<GameData>.Instance.MusicSaveData.isOpen(key);

			MusicPlayerModel.MusicData musicData = new MusicPlayerModel.MusicData(id, composer, title, isLock, resourceKey);
			this.songList.addItem(musicData, charaId, isLock, this);
			this.musicPlayer.registerMusicData(musicData);
		}

		// ロック解除に必要な星の数
		int Lv = Singleton<GameData>.Instance.MusicSaveData.MusicLv;
		// The unlock cost depends on the current MusicLv, and _onWindowClick recomputes it after
		// each unlock.
		int cost = Config.music.getCost(Lv);

		songList.updateCost(cost);
		// このタイミングで現在楽曲のインデックス計算とスクロールを行う
		this.songList.setupInitPos();

		// Clip loading is requested only after every song has been registered.
		this.musicPlayer.loadClipFromRegisteredMusic();
	}

	/// <summary>キャラの生成</summary>
	private void _generateCharacter()
	{
		// Loads the selected character's prefab through the addressables manager, takes an
		// instance from the pool, parents it under charaPos keeping its local transform, and adds
		// a fresh PS_MusicChara scaled by 50.
		GameDef.E_CHARA eChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();

		string key = GameDef.getCharaPrefabKey(eChara);
		GameObject prefab = SingletonMono<GS_AddressablesMng>.Instance.getData(key) as GameObject;

		// オブジェクトプールからゲームオブジェクトを取得
		GameObject clone = SingletonMono<GS_ObjectPool>.Instance.getGameObject(prefab);

		// キャンバスに登録してサイズを変更
		clone.transform.SetParent(this.charaPos, worldPositionStays:false);

		// Added on every generate and destroyed in _releaseChara, so a pooled object comes back
		// without this component.
		this.chara = clone.AddComponent<PS_MusicChara>();
		this.chara.init(eChara);
		this.chara.transform.localScale = Vector3.one * 50.0f;
		clone.SetLayerRecursively(0);
	}
	/// キャラの破棄
	private void _releaseChara()
	{
		// Mirrors _generateCharacter: the component is released and destroyed first, then the bare
		// object is returned to the pool.
		this.chara.release();
		GameObject go = this.chara.gameObject;
		go.SetLayerRecursively(0);
		Destroy(this.chara);
		SingletonMono<GS_ObjectPool>.Instance.releaseGameObject(go);
	}

	/// <summary>保有楽曲数の設定</summary>
	private void _setHasMusicCount()
	{
		int musicCount = Singleton<GameData>.Instance.MusicTable.getMaxMusicCount();
		int hasMusicCount = this._checkHasSongCount();

		// Uses a TextMeshPro size tag on the total, so 3 open songs out of 10 become
		// "3/<size=30>10".
		this.txtMusicCounter.text = string.Format("{0}/<size=30>{1}", hasMusicCount, musicCount);
	}

	/// <summary>再生/一時停止</summary>
	private void _playAndPause()
	{
		// 曲のロック状態確認
		if(this.songList.getCurrentSelect().IsLock)
		{
			// スターの所持数が必要数を満たす場合
			int Lv = Singleton<GameData>.Instance.MusicSaveData.MusicLv;
			// Both locked branches pause the same way and differ only in which window they open:
			// with a cost of 20, 25 stars opens the unlock check and 15 opens the not-enough-stars
			// window. A playing song is paused with the character stopped and the flag set;
			// otherwise only the character and list are paused. The return keeps a locked song
			// from being played.
			int cost = Config.music.getCost(Lv);

			if(cost <= Singleton<GameData>.Instance.StageData.getSumStar())
			{
				// 決定音
				Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);
				this.footer.switchingDisplay(isOpen: false);

				// プレイヤーの状態を保存とポーズ
				this.btnGuideController.IsPlayAnim = false;
				// 曲を再生中なら一時停止する
				if(this.musicPlayer.IsPlaying)
				{
					// Tells _onWindowClick that the song itself must be resumed when the window
					// closes.
					this.isWinOpenPausing = true;
					this._pauseSong(isStopCharaAnim: true);
				}
				else
				{
					this.chara.pause();
					this.songList.pause();
				}

				// 解放確認ウィンドウを表示
				Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_CheckOpenMusic", null, this._onWindowClick);
			}
			else
			{
				// 決定音
				Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);
				this.footer.switchingDisplay(isOpen: false);

				// プレイヤーの状態を保存とポーズ
				this.btnGuideController.IsPlayAnim = false;
				// 曲を再生中なら一時停止する
				if(this.musicPlayer.IsPlaying)
				{
					this.isWinOpenPausing = true;
					this._pauseSong(isStopCharaAnim: true);
				}
				else
				{
					this.chara.pause();
					this.songList.pause();
				}

				// スターの所持数が必要数を満たさない場合
				Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_NotEnoughStar", null, this._onWindowClick);
			}

			// 以降の処理は行わない

			return;
		}

		// 選択中のIDを取得
		int selectId = this.songList.getCurrentSelectId();
		// Decision table: playing and same song pauses, playing and different song starts the new
		// one, stopped and same song resumes, stopped and different song starts it; the status
		// label then follows IsPlaying.
		int playId = this.songList.getCurrentPlayId();

		// 決定音
		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);

		// 現在再生中の場合
		if(this.musicPlayer.IsPlaying)
		{
			// 選択曲と再生曲が同じ場合
			if(selectId == playId)
			{
				// 一時停止
				this._pauseSong(isStopCharaAnim: false);
			}
			// 違う場合
			else
			{
				// 新規再生
				this._playSong(selectId);
			}
		}
		else
		{
			// 選択曲と再生曲が同じ場合
			if(selectId == playId)
			{
				// 曲の再開
				// サブBGMストップ
				this.subBgm.stop();
				this.musicPlayer.unpause();
			}
			else
			{
				this._playSong(selectId);
			}
		}

		// 再生中か
		this.songInfo.setPlayStatus(this.musicPlayer.IsPlaying);
	}
	/// <summary>新規再生</summary>
	private void _playSong(int selectId)
	{
		// サブBGMストップ
		this.subBgm.stop();
		// Stops the sub BGM first; _pauseSong starts it again.
		this.musicPlayer.play(selectId);
	}
	/// <summary>一時停止</summary>
	private void _pauseSong(bool isStopCharaAnim)
	{
		// Pauses the player, list, speaker and spectrum view and starts the sub BGM. With
		// isStopCharaAnim true, used while a window is open, the character's speaker animation and
		// the list are also paused; otherwise the character keeps moving.
		this.musicPlayer.pause();
		this.songList.stop();
		this.speaker.stopAnim();

		// 解放ウィンドウオープン時以外はキャラが動き続ける
		if(isStopCharaAnim)
		{
			this.chara.pauseSong(isPlaySpeaker: false);
			this.songList.pause();
		}
		else
		{
			this.chara.pauseSong(isPlaySpeaker: true);
		}
		this.viewSpectrum.stop();

		// サブBGM開始
		this.subBgm.play();
	}

	/// <summary>再生タイプ切替え</summary>
	private void _changePlayType()
	{
		// 決定音再生
		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);

		// Relies on the enum values being consecutive; reaching MAX wraps to SEQUENTIAL.
		this.playType++;
		if(this.playType == MusicPlayerModel.E_PLAY_TYPE.MAX)
		{
			this.playType = MusicPlayerModel.E_PLAY_TYPE.SEQUENTIAL;
		}

		this.musicPlayer.setPlayType(this.playType);
		this.songInfo.setPlayTypeIcon(this.playType);
	}
	/// <summary>再生タイプの設定</summary>
	private void _setPlayType(MusicPlayerModel.E_PLAY_TYPE ePlayType)
	{
		// 決定音再生
		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);

		// Sets the mode directly instead of cycling it; used by the mode buttons in onClick.
		this.playType = ePlayType;

		this.musicPlayer.setPlayType(this.playType);
		this.songInfo.setPlayTypeIcon(this.playType);
	}

	/// <summary>ボーカル切り替え</summary>
	private void _changeMusicType()
	{
		// 未解放曲の場合は以降の処理を行わない
		if(this.songList.getCurrentSelect().IsLock)
		{
			// Locked songs keep their vocal setting and play nothing.
			return;
		}

		// 決定音再生
		Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);

		// Reaching LOOP wraps to ON_VOCAL, so LOOP is never chosen here.
		this.musicType++;
		if(this.musicType == MusicPlayerModel.E_MUSIC_TYPE.LOOP)
		{
			this.musicType = MusicPlayerModel.E_MUSIC_TYPE.ON_VOCAL;
		}

		this.musicPlayer.setMusicType(this.musicType);

		// サブBGMストップ
		this.subBgm.stop();

		// 選択IDの曲を再生する
		int id = this.songList.getCurrentSelectId();
		// The selected song starts from the player, even if a different song was playing.
		this.musicPlayer.play(id);

		// 波形のキャラ
		int charaId = this.songList.getCurrentSelect().CharaId;
		// The spectrum character is taken from the selected song, and the vocal marker is then set
		// on the list's current play item.
		this.viewSpectrum.play(charaId);

		// 歌ってるかの表示設定
		this.songList.getCurrentPlay().setVocalState(this.musicType);
	}

	/// <summary>
	/// Each call moves one step and refreshes the guide text; onClick calls it repeatedly for
	/// multi-row jumps.
	/// </summary>
	private void _moveList(bool isDown)
	{
		this.songList.moveList(isDown);

		// 再生中の曲と選択中の曲のボタンの処理を行う
		this._checkPlayBtnTxt();
	}

	/// <summary>
	/// 再生中の曲と選択中の曲のボタンの処理を行う
	/// </summary>
	private void _checkPlayBtnTxt()
	{
		// The status reads playing only when a song is playing and it is the selected one. The
		// A-guide text is MUSIC_OPEN for a locked song, MUSIC_STOP for the playing selected song,
		// and MUSIC_PLAY otherwise.
		int selectId = this.songList.getCurrentSelectId();
		int playId = this.songList.getCurrentPlayId();

		// 再生中
		if(this.musicPlayer.IsPlaying)
		{
			// 再生中の曲と選択曲が同じ場合はテキストを"一時停止"にする
			if(selectId == playId)
			{
				this.songInfo.setPlayStatus(isPlay: true);
			}
			else
			{
				this.songInfo.setPlayStatus(isPlay: false);
			}
		}
		else
		{
			// 再生中以外は"再生"と表示する
			this.songInfo.setPlayStatus(isPlay: false);
		}

		// ロックされているかの取得
		if(this.songList.getCurrentSelect().IsLock)
		{
			// 曲が"未解放"の場合はテキストを"解放"にして処理を行う
			this.txtGuideBtnA.SetText(Singleton<GameData>.Instance.getLabel("MUSIC_OPEN"));
		}
		else
		{
			// 解放済みの曲は"再生"/"一時停止"に戻す
			this.txtGuideBtnA.SetText(Singleton<GameData>.Instance.getLabel(this.musicPlayer.IsPlaying && selectId == playId ? "MUSIC_STOP" : "MUSIC_PLAY"));
		}
	}

	/// <summary>曲中でボーカル変更するイベントを設定</summary>
	/// <remarks>
	/// 全曲に対応しなくていい
	/// デュエット曲のみ対応
	/// </remarks>
	private void _setDuringMusicEvent(float animSpeed)
	{
		// 曲中のイベントを破棄
		this.musicPlayer.clearDuringMusicEvent();

		// デュエットのタイミングでアニメの再生速度を変更する
		MusicPlayerModel.DuringSongEvent duringEvent1 = new MusicPlayerModel.DuringSongEvent
		{
			// 曲中のイベント呼び出し時間
			eventStartTime = 162.857f,
			// ボーカル変更処理
			eventCallBack = () =>
			{
				// アニメの再生速度を変更する
				this.chara.setAnimSpeed(1.82f);
				// Character and speaker always get the same rate, so their animations stay in
				// step.
				this.speaker.setAnimSpeed(1.82f);
			},
		};

		// 楽曲にデータを追加
		this.musicPlayer.registerDuringMusicEvent(duringEvent1);

		// Any earlier events are cleared first and two timed callbacks are registered; this second
		// one restores the rate passed in as animSpeed, captured by the lambda at registration
		// time.
		MusicPlayerModel.DuringSongEvent duringEvent2 = new MusicPlayerModel.DuringSongEvent
		{
			// 曲中のイベント呼び出し時間
			eventStartTime = 170.769f,
			// ボーカル変更処理
			eventCallBack = () =>
			{
				// アニメの再生速度を戻す
				this.chara.setAnimSpeed(animSpeed);
				this.speaker.setAnimSpeed(animSpeed);
			},
		};

		// 楽曲にデータを追加
		this.musicPlayer.registerDuringMusicEvent(duringEvent2);
	}

	/// <summary>メインメニューに戻る</summary>
	private void _backToMainMenu()
	{
		// キャンセル音
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);

		// Setting FADE_OUT here means resources are released only once _updateFadeOut sees the
		// fade finish.
		this.ePhase = E_PHASE.FADE_OUT;
		SingletonMono<GS_FadeMng>.Instance.startFadeOut(0);

		// BGM停止
		Singleton<GS_AudioMng>.Instance.stopBGM(1.0f);

		// ボタンガイドのアニメーション再生停止
		this.btnGuideController.IsPlayAnim = false;
	}

	/// <summary>コールバック関数 - 曲再生</summary>
	private void _onPlaySong(MusicPlayerModel.MusicData musicData)
	{
		// Called by the player when a song starts. It syncs the info panel and list using the
		// player's current MusicType, applies the song's table animation speed to the character
		// and speaker, and restarts the spectrum clip.
		this.songInfo.setSong(musicData, this.musicPlayer.MusicType);
		this.songList.play(musicData.Id, this.musicPlayer.MusicType);

		// 曲の再生速度に合わせてアニメの再生速度を変更する
		float animSpeed = Singleton<GameData>.Instance.MusicTable.getAnimSpeed(musicData.Id);

		// 曲の種類によらず呼び出す要素
		// キャラのアニメ再生速度を変更する
		this.chara.playChangeSongAnim();
		this.chara.setAnimSpeed(animSpeed);
		// 喋ってるアニメ再生速度の操作と波形表示タイミングの操作
		this.speaker.playAnim();
		this.speaker.setAnimSpeed(animSpeed);

		Debug.Log(message: "Music._onPlaySong()");
		// 波形を開始する
		this.spectrum.changeClip();

		// 波形のキャラ
		int charaId = this.songList.getCurrentPlay().CharaId;
		this.viewSpectrum.play(charaId);

		// Song ID 7 gets timed speed events; every other song clears them so events from an
		// earlier ID 7 play don't fire during it.
		if(musicData.Id == 7)
		{
			this._setDuringMusicEvent(animSpeed);
		}
		else
		{
			this.musicPlayer.clearDuringMusicEvent();
		}
	}

	private void _onUnpauseSong(MusicPlayerModel.MusicData musicData)
	{
		// Clears the window-pause flag, because any unpause means the song is playing again.
		this.isWinOpenPausing = false;

		this.songInfo.setSong(musicData, this.musicPlayer.MusicType);
		this.songList.play(musicData.Id, this.musicPlayer.MusicType);
		this.songList.unpause();

		// 曲の再生速度に合わせてアニメの再生速度を変更する
		float animSpeed = Singleton<GameData>.Instance.MusicTable.getAnimSpeed(musicData.Id);

		// 曲の種類によらず呼び出す要素
		// キャラのアニメ再生速度を変更する
		this.chara.restartSongAnim();
		// 喋ってるアニメ再生速度の操作と波形表示タイミングの操作
		this.speaker.playAnim();

		// 波形のキャラ
		int charaId = this.songList.getCurrentPlay().CharaId;
		this.viewSpectrum.play(charaId);

		// 最初の状態がテテになっている状態からの再開なので、デュエット中はボーカル変更を行う
		if(musicData.Id == 7)
		{
			// Re-registers the ID 7 events with the table speed, since _setDuringMusicEvent clears
			// and rebuilds them on each call.
			this._setDuringMusicEvent(animSpeed);
		}
		else
		{
			this.musicPlayer.clearDuringMusicEvent();
		}
	}

	/// <summary>コールバック関数 - 曲停止</summary>
	private void _onStopSong()
	{
	}

	/// <summary>ウィンドウボタン入力コールバック</summary>
	private void _onWindowClick(GameObject go, int eType)
	{
		// 曲の解放確認ウィンドウ
		switch(go.name)
		{
			// Button L unlocks the selected song in both the list and the player, refreshes the
			// count, cost and guide text, and requests two achievements; button R only plays the
			// cancel sound. Either way, the song or the character resumes according to
			// isWinOpenPausing, and the list, footer and guide are restored before the window
			// closes.
			case "Win_CheckOpenMusic":
				{
					if((int)GS_WindowMng.E_BTN_TYPE.L == eType)
					{
						// 決定音
						Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap:true);

						// 楽曲データの解放依頼
						this.songList.getCurrentSelect().openSong();

						// プレイヤー側にも楽曲情報を解放通知
						int selectId = this.songList.getCurrentSelectId();
						this.musicPlayer.unlockMusicData(selectId);

						// 保有曲数のテキスト更新
						this._setHasMusicCount();

						// ロック解除に必要な星の数
						int Lv = Singleton<GameData>.Instance.MusicSaveData.MusicLv;
						int cost = Config.music.getCost(Lv);

						this.songList.updateCost(cost);

						Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.MUSIC_FAN);
						Singleton<GameData>.Instance.unlockAchievement(Conf_Platform.E_ACHIEVEMENT.MUSIC_COLLECTOR);

						// 下の決定ボタンのテキストを更新
						this._checkPlayBtnTxt();
					}
					else if((int)GS_WindowMng.E_BTN_TYPE.R == eType)
					{
						// キャンセル音
						Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);
					}

					// 再開先を変えないと、ボーカルのギミックが起動しない
					if(this.isWinOpenPausing)
					{
						// サブ停止
						this.subBgm.stop();
						// Resuming through the player fires the unpause path, which re-registers
						// the ID 7 events and clears the flag.
						this.musicPlayer.unpause();
					}
					else
					{
						this.chara.unpause();
					}
					this.songList.unpause();
					this.footer.switchingDisplay(isOpen: true);

					// ボタンガイドのアニメーション再生
					this.btnGuideController.IsPlayAnim = true;

					Singleton<GS_WindowMng>.Instance.closeWindow(0);
				}
				break;

			// Whichever button is pressed, this window only restores the UI and resumes in the
			// same way as the unlock window.
			case "Win_NotEnoughStar":
				{
					// 決定音
					Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap:true);
					this.footer.switchingDisplay(isOpen: true);

					// ボタンガイドのアニメーション再生
					this.btnGuideController.IsPlayAnim = true;

					// 再開先を変えないと、ボーカルのギミックが起動しない
					if(this.isWinOpenPausing)
					{
						// サブ停止
						this.subBgm.stop();
						this.musicPlayer.unpause();
					}
					else
					{
						this.chara.unpause();
					}
					this.songList.unpause();

					Singleton<GS_WindowMng>.Instance.closeWindow(0);
				}
				break;
		}
	}


	/// <summary>ボタンクリック時の処理</summary>
	public void onClick(GameObject go)
	{
		// Dispatches on the clicked object's name, and unmatched names do nothing.
		string name = go.name;
		switch(name)
		{
			case "Repeat":
				this._setPlayType(MusicPlayerModel.E_PLAY_TYPE.SEQUENTIAL);
				break;
			case "OneRepeat":
				this._setPlayType(MusicPlayerModel.E_PLAY_TYPE.ONE_REPEAT);
				break;
			case "Shuffle":
				this._setPlayType(MusicPlayerModel.E_PLAY_TYPE.SHUFFLE);
				break;
			case "Song":
				{
					// 選択中の楽曲とクリックしたリストの要素のデータの差分でカーソル移動と楽曲再生
					int offset = this.songList.getCurrentSelect().transform.GetSiblingIndex() - go.transform.GetSiblingIndex();
					// 選択中の曲が上側にある場合
					if(0 < offset)
					{
						Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);

						for(int i = 0; i < Mathf.Abs(offset); ++i)
						{
							this._moveList(true);
						}
					}
					// 選択中の曲が下にある場合
					else if(offset < 0)
					{
						Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);

						for(int i = 0; i < Mathf.Abs(offset); ++i)
						{
							this._moveList(false);
						}
					}
					else
					{
						this._playAndPause();
					}
				}
				break;
			case "Vocal_On":
			case "Vocal_Off":
				this._changeMusicType();
				break;
			case "Back":
				this._backToMainMenu();
				break;
			case "PlayMode":
				this._changePlayType();
				break;
			case "PlayStop":
				this._playAndPause();
				break;
			case "Btn_Up":
				this._moveList(isDown: true);
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);
				break;
			case "Btn_Down":
				this._moveList(isDown: false);
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, isOverlap: true);
				break;
		}
	}
}

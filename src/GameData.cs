/*
 * Holds the game's master tables and its persistent save state as one singleton, and drives
 * startup through a small state machine that the owner advances by calling update() each frame.
 * setup() must run first: it builds the tables, the per-category save wrappers and a minimal
 * SaveData object. update() then steps through INIT, SETUP and SYNC. Those steps queue controller
 * assets, wait for the platform, load the single save file, fill defaults when no file exists, and
 * apply window, volume and input bindings before reaching PLAY. Saving works the other way: each
 * wrapper's data is copied back into SaveData, and the whole object is written as one file. The
 * class also serves localized labels, shuffled BGM IDs, clear and achievement flags, and swaps the
 * font assets for each language.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Members elsewhere in the class reach this object through Singleton&lt;GameData&gt;.Instance, the
/// same instance other code uses.
/// </summary>
public class GameData : Singleton<GameData>
{
    /// <summary>
    /// Turns true only once _update has finished the SYNC step, or has passed through ERROR, and
    /// set eStatus to PLAY.
    /// </summary>
    public bool IS_PLAY { get { return eStatus == E_STATUS.PLAY; } }

    /// <summary>
    /// The serialized object that is read from and written to disk. It is replaced wholesale when a
    /// file loads, so anything that reads through it must go through this field each time rather
    /// than caching a sub-object.
    /// </summary>
    private SaveData save;
    /// <summary>
    /// Tracks the save file's load result separately from eStatus. The SYNC step uses it to choose
    /// between waiting, building defaults, or using loaded data.
    /// </summary>
    private E_SAVEDATA eSaveData = E_SAVEDATA.NONE;
    /// <summary>
    /// Startup phase read by _update. setup() sets it to INIT, and _update moves it INIT → SETUP →
    /// SYNC → PLAY.
    /// </summary>
    private E_STATUS eStatus;

    /// <summary>
    /// Both queues stay null until their generate method runs. The matching getNext method needs
    /// them to exist, so it must be called after generate.
    /// </summary>
    private Queue<int> MainMenuBgmShuffleQueue;
    private Queue<int> PuzzleBgmShuffleQueue;

    /// <summary>
    /// getCurrentStageBgmKey reads this value to pick the stage BGM key.
    /// </summary>
    public GameDef.E_STAGE LastSelectedStageCharaType { get; set; } = default;
    public GameDef.E_CHARA ChangeCosChara { get; set; } = default;

    //メインメニューの最後のページ(戻るボタンで戻る場所用)
    public Conf_Game.E_SCENE LastSelectedMainMenuBtn { get; set; } = Conf_Game.E_SCENE.STAGE_SELECT;
    //見ているDLページ
    public Settings.E_PAGE TransitionPage { get; set; }
    //メインメニューでのチュートリアル完了フラグ
    public bool IsFinishMainMenuTutorial { get; set; } = false;
    public bool IsRePlayTutorial { get; set; } = false;

    /// <summary>
    /// Each master table is created once in setup() from the name passed to its constructor. It is
    /// not reloaded afterwards.
    /// </summary>
    public StageTable StageTable { get; private set; }
    public StageRewardTable StageRewardTable { get; private set; }
    public CostumeTable CostumeTable { get; private set; }
    public MusicTable MusicTable { get; private set; }
    public SpStageTable SpStageTable { get; private set; }
    public IllustTable IllustTable { get; private set; }

    /// <summary>
    /// The per-category wrappers receive their dictionaries from SaveData on load through setData.
    /// They hand them back through getData when saveData runs.
    /// </summary>
    public CommonSaveData CommonData { get; private set; }
    public SettingSaveData SettingData { get; private set; }
    public StageSaveData StageData { get; private set; }
    public HouseSaveData HouseData { get; private set; }
    public SuspendSaveData SuspendData { get; private set; }
    public CostumeSaveData CostumeData { get; private set; }
    public CharaSaveData CharaData { get; private set; }
    public FurnitureSaveData FurnitureData { get; private set; }
    public IllustSaveData IllustSaveData { get; private set; }
    public FavoriteCosData FavoriteCosData { get; private set; }
    public MusicSaveData MusicSaveData { get; private set; }

    /// <summary>
    /// Name of the font set currently loaded through Addressables. While it is empty,
    /// loadLanguageFontAsset has nothing to release.
    /// </summary>
    private string sFontName = "";

    /// <summary>
    /// Base name handed to SW_Mng.getSaveName, so loading and saving resolve to the same file.
    /// </summary>
    const string SAVEDATA_NAME = "SaveData";

    /// <summary>
    /// Serializable container written and read as one object by GS_FileMng. Every category of save
    /// data shares one file and is saved together.
    /// </summary>
    [System.Serializable]
    private class SaveData
    {
        public U_COMMON commonData;
        public U_SETTING settingData;
        public Dictionary<string, U_STAGE> stageData;
        public Dictionary<string, U_HOUSE> houseData;
        public Dictionary<string, U_SUSPEND> suspendData;
        public Dictionary<string, U_COSTUME> costumeData;
        public Dictionary<string, U_CHARA> charaData;
        public Dictionary<string, U_FURNITURE> furnitureData;
        public Dictionary<string, U_ILLUST> illustData;
        public Dictionary<string, U_FAVORITE_COSTUME> favoriteCosData;
        public Dictionary<string, U_MUSIC> musicData;
        public List<U_KEYCODE> listKeycode;
        public List<U_CONTROLLER> listController;
        public Dictionary<string, U_ACHIEVEMENT> dicAchievement;
    }

    /// <summary>
    /// These accessors read through the current save object. A list or dictionary obtained before
    /// loadAll replaces save keeps pointing at the old object.
    /// </summary>
    public List<U_KEYCODE> userKeycode { get { return save.listKeycode; } }
    public List<U_CONTROLLER> userController { get { return save.listController; } }
    public Dictionary<string, U_ACHIEVEMENT> dicAchievement { get { return save.dicAchievement; } }

    /// <summary>
    /// Category identifiers that callers pass to saveData. MAX is a count sentinel, not a category.
    /// </summary>
    public enum E_DATA
    {
        U_SETTING = 0,
        U_STAGE,
        U_HOUSE,
        U_SUSPEND,
        U_COSTUME,
        U_CHARA,
        U_COMMON,
        U_FURNITURE,
        U_ILLUST,
        U_FAVORITE_COS,
        U_MUSIC,

        MAX
    }

    /// <summary>
    /// Outer key is the label and inner key is a language enum's name as a string; getLabel looks
    /// entries up in that order. It is filled in setup() from the tab-separated "Language" data.
    /// </summary>
    public Dictionary<string, Dictionary<string, object>> LanguageCsvData = default;

    /// <summary>
    /// LOADING is set by loadAll before the load call. INIT means no usable file exists, so
    /// defaults must be built in the SYNC step.
    /// </summary>
    public enum E_SAVEDATA
    {
        NONE = 0,   //何も無い
        LOADING,    //読込中
        INIT,       //初期データを読込済み
        LOADED,     //データを読込済み
        ERROR       //エラー
    }

    /// <summary>
    /// _update has no transitions for SYNC_CHECK or DELETE. While eStatus holds either value, it
    /// stays there until other code changes it.
    /// </summary>
    public enum E_STATUS
    {
        NONE = 0,
        INIT,           //初期化
        SETUP,          //セットアップ
        SYNC_CHECK,     //同期チェック
        SYNC,           //データ同期
        PLAY,           //通常動作
        ERROR,
        DELETE,         //消去演出
    }

    /// <summary>
    /// Each call runs at most one phase, so startup spans several frames. SETUP can repeat for many
    /// frames while the platform is not yet enabled.
    /// </summary>
    void _update()
    {
        switch (eStatus)
        {
            case E_STATUS.INIT:
                // Queues one controller asset per input type, seven in all. Each key is built by
                // formatting the enum name, so the asset keys must match "Controller_" plus that
                // name.
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("Controller_{0}", GS_Input.E_KEY_TYPE.Keyboard));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("Controller_{0}", GS_Input.E_KEY_TYPE.Xbox));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("Controller_{0}", GS_Input.E_KEY_TYPE.Switch));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("Controller_{0}", GS_Input.E_KEY_TYPE.PS4));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("Controller_{0}", GS_Input.E_KEY_TYPE.PS5));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("Controller_{0}", GS_Input.E_KEY_TYPE.Steam));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("Controller_{0}", GS_Input.E_KEY_TYPE.Generic));
                // SETUP runs on a later call, so these loads are only queued before the platform
                // check.
                eStatus = E_STATUS.SETUP;
                break;
            case E_STATUS.SETUP:
                // Nothing runs until the platform reports enabled. Only then are the language,
                // font and save file handled.
                if (GamePlatform.isEnable())
                {
                    GamePlatform.updateLanguage();
                    loadLanguageFontAsset();
                    // loadAll finishes the load synchronously, so by the next SYNC call eSaveData
                    // is already INIT or LOADED.
                    loadAll();
                    eStatus = E_STATUS.SYNC;
                }
                break;
            case E_STATUS.SYNC:
                // Returning here leaves eStatus at SYNC, so the check repeats next frame until
                // loading ends.
                if (eSaveData == E_SAVEDATA.LOADING)
                {
                    return;
                }
                else
                if (eSaveData == E_SAVEDATA.INIT)
                {
                    // With no save file, defaults are built, saved to disk, and treated as loaded.
                    // The settings applied below then come from those defaults.
                    initializeData(true);
                    eSaveData = E_SAVEDATA.LOADED;
                }
                //読込完了
                Vector2Int v2Window = Vector2Int.zero;
                // WINDOW_SIZE is an index into Config.game.WindowSize, not a pixel size. For
                // example, value 2 uses the third configured resolution.
                v2Window.x = Config.game.WindowSize[save.settingData.WINDOW_SIZE].x;
                v2Window.y = Config.game.WindowSize[save.settingData.WINDOW_SIZE].y;
                // FULLSCREEN is stored as a byte, and only the value 1 means fullscreen.
                GameMaster.setFullScreen(v2Window.x, v2Window.y,
                    save.settingData.FULLSCREEN == (byte)1);
                // The stored volume is an index into the configured volume tables. The table
                // entry, not the index, is what is sent to the audio manager.
                Singleton<GS_AudioMng>.Instance.setVolumeBgm(Config.game.VolumeBGM[SettingData.getVolume(SettingSaveData.E_VOLUME.BGM_VOL)]);
                Singleton<GS_AudioMng>.Instance.setVolumeSe(Config.game.VolumeSE[SettingData.getVolume(SettingSaveData.E_VOLUME.SE_VOL)]);

                // Input must be set up, with the default preset applied, before the per-player
                // bindings below overwrite individual keys.
                GameInput.setup();
                GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_SCENE);
                // The bound matches the one used in initializeData to build listKeycode, so for
                // freshly initialized data each index exists. The player index is cast straight to
                // GS_Input.E_TYPE.
                for (int i = 0; i < Mathf.Min(Config.game.PlayerMax, GameDef.KEYBOARD_PLAYER_MAX); i++)
                {
                    // Each stored byte or int is cast to a UnityEngine.InputSystem.Key and bound
                    // to the logical key of the same name for this player.
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.A, (UnityEngine.InputSystem.Key)userKeycode[i].A);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.B, (UnityEngine.InputSystem.Key)userKeycode[i].B);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.X, (UnityEngine.InputSystem.Key)userKeycode[i].X);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.Y, (UnityEngine.InputSystem.Key)userKeycode[i].Y);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.RIGHT, (UnityEngine.InputSystem.Key)userKeycode[i].RIGHT);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.UP, (UnityEngine.InputSystem.Key)userKeycode[i].UP);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.LEFT, (UnityEngine.InputSystem.Key)userKeycode[i].LEFT);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.DOWN, (UnityEngine.InputSystem.Key)userKeycode[i].DOWN);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.L1, (UnityEngine.InputSystem.Key)userKeycode[i].L1);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.R1, (UnityEngine.InputSystem.Key)userKeycode[i].R1);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.L2, (UnityEngine.InputSystem.Key)userKeycode[i].L2);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.R2, (UnityEngine.InputSystem.Key)userKeycode[i].R2);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.L3, (UnityEngine.InputSystem.Key)userKeycode[i].L3);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.R3, (UnityEngine.InputSystem.Key)userKeycode[i].R3);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.START, (UnityEngine.InputSystem.Key)userKeycode[i].START);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.SELECT, (UnityEngine.InputSystem.Key)userKeycode[i].SELECT);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.PAINT, (UnityEngine.InputSystem.Key)userKeycode[i].PAINT);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.CHECK, (UnityEngine.InputSystem.Key)userKeycode[i].CHECK);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.MARK, (UnityEngine.InputSystem.Key)userKeycode[i].MARK);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.HINT, (UnityEngine.InputSystem.Key)userKeycode[i].HINT);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.PAUSE, (UnityEngine.InputSystem.Key)userKeycode[i].PAUSE);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_RIGHT, (UnityEngine.InputSystem.Key)userKeycode[i].PUZZLE_RIGHT);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_UP, (UnityEngine.InputSystem.Key)userKeycode[i].PUZZLE_UP);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_LEFT, (UnityEngine.InputSystem.Key)userKeycode[i].PUZZLE_LEFT);
                    GameInput.setKeycode((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_DOWN, (UnityEngine.InputSystem.Key)userKeycode[i].PUZZLE_DOWN);
                }
                // Controller bindings cover all Config.game.PlayerMax players, while keyboard
                // bindings cover at most KEYBOARD_PLAYER_MAX players. This matches how the two
                // lists are built.
                for (int i = 0; i < Config.game.PlayerMax; i++)
                {
                    // The stored value is itself a GS_Input.E_KEY. A logical key can therefore be
                    // remapped to another logical button, for example A stored as B.
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.A, (GS_Input.E_KEY)userController[i].A);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.B, (GS_Input.E_KEY)userController[i].B);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.X, (GS_Input.E_KEY)userController[i].X);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.Y, (GS_Input.E_KEY)userController[i].Y);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.RIGHT, (GS_Input.E_KEY)userController[i].RIGHT);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.UP, (GS_Input.E_KEY)userController[i].UP);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.LEFT, (GS_Input.E_KEY)userController[i].LEFT);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.DOWN, (GS_Input.E_KEY)userController[i].DOWN);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.L1, (GS_Input.E_KEY)userController[i].L1);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.R1, (GS_Input.E_KEY)userController[i].R1);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.L2, (GS_Input.E_KEY)userController[i].L2);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.R2, (GS_Input.E_KEY)userController[i].R2);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.L3, (GS_Input.E_KEY)userController[i].L3);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.R3, (GS_Input.E_KEY)userController[i].R3);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.START, (GS_Input.E_KEY)userController[i].START);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.SELECT, (GS_Input.E_KEY)userController[i].SELECT);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.PAINT, (GS_Input.E_KEY)userController[i].PAINT);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.CHECK, (GS_Input.E_KEY)userController[i].CHECK);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.MARK, (GS_Input.E_KEY)userController[i].MARK);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.HINT, (GS_Input.E_KEY)userController[i].HINT);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.PAUSE, (GS_Input.E_KEY)userController[i].PAUSE);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_RIGHT, (GS_Input.E_KEY)userController[i].PUZZLE_RIGHT);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_UP, (GS_Input.E_KEY)userController[i].PUZZLE_UP);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_LEFT, (GS_Input.E_KEY)userController[i].PUZZLE_LEFT);
                    GameInput.setButton((GS_Input.E_TYPE)i, GS_Input.E_KEY.PUZZLE_DOWN, (GS_Input.E_KEY)userController[i].PUZZLE_DOWN);
                }
                // Reaching PLAY makes IS_PLAY true. Later update calls then do nothing.
                eStatus = E_STATUS.PLAY;
                break;
            // An error result skips the settings and bindings block above and goes directly to
            // PLAY.
            case E_STATUS.ERROR:
                eStatus = E_STATUS.PLAY;
                break;
            case E_STATUS.SYNC_CHECK:
            case E_STATUS.PLAY:
            case E_STATUS.DELETE:
                break;
        }
    }

    /// <summary>
    /// Receives the object read from disk and records the outcome in eSaveData. loadAll passes
    /// false for bError, so from there only the null and non-null branches run.
    /// </summary>
    void _onSaveData_Load(object obj, bool bError)
    {
        // After this branch eSaveData is INIT and eStatus is ERROR. The next _update call then
        // moves directly to PLAY.
        if (bError)
        {
            eSaveData = E_SAVEDATA.ERROR;
            eStatus = E_STATUS.ERROR;
            eSaveData = E_SAVEDATA.INIT;
            return;
        }
        // A missing file leaves the setup() save object in place, with its empty lists. The SYNC
        // step fills it through initializeData(true).
        if (obj == null)
        {
            //データなし
            eSaveData = E_SAVEDATA.INIT;
        }
        else
        {
            eSaveData = E_SAVEDATA.LOADED;
            // The loaded object replaces save entirely. The keycode, controller and achievement
            // collections therefore come from the file from here on.
            save = obj as SaveData;
            CommonData.setData(save.commonData);
            SettingData.setData(save.settingData);
            StageData.setData(save.stageData);
            HouseData.setData(save.houseData);
            SuspendData.setData(save.suspendData);
            CostumeData.setData(save.costumeData);
            CharaData.setData(save.charaData);
            FurnitureData.setData(save.furnitureData);
            IllustSaveData.setData(save.illustData);
            FavoriteCosData.setData(save.favoriteCosData);
            MusicSaveData.setData(save.musicData);
        }
    }
    /// <summary>
    /// Puts the state machine back into SYNC with INIT data. The next update rebuilds defaults,
    /// saves them and reapplies settings and bindings. bError is not consulted.
    /// </summary>
    void _onSaveData_Delete(bool bError)
    {
        eSaveData = E_SAVEDATA.INIT;
        eStatus = E_STATUS.SYNC;
    }

    /// <summary>
    /// Must run before update() or any accessor, because every table, wrapper and the save object
    /// are created here.
    /// </summary>
    public void setup()
    {
        eStatus = E_STATUS.INIT;
        eSaveData = E_SAVEDATA.NONE;
        // The lists, settings and achievement dictionary exist before any load, so initializeData
        // can clear and refill them when no file is found. The other dictionaries stay null until
        // a load or saveData sets them.
        save = new SaveData
        {
            listKeycode = new List<U_KEYCODE>(),
            listController = new List<U_CONTROLLER>(),
            settingData = new U_SETTING(),
            dicAchievement = new Dictionary<string, U_ACHIEVEMENT>()
        };
        // Labels are read once here. A language change later only switches which column getLabel
        // reads.
        LanguageCsvData = TextReader.readCsvTabDic("Language");

        StageTable = new StageTable("StageTable");
        CostumeTable = new CostumeTable("CostumeTable");
        StageRewardTable = new StageRewardTable("StageRewardTable");
        MusicTable = new MusicTable("MusicTable");
        SpStageTable = new SpStageTable("SpStageTable");
        IllustTable = new IllustTable("IllustTable");

        CommonData = new CommonSaveData();
        SettingData = new SettingSaveData();
        StageData = new StageSaveData("STAGE_ID");
        HouseData = new HouseSaveData("PRESET_ID");
        SuspendData = new SuspendSaveData("STAGE_ID");
        CostumeData = new CostumeSaveData("COSTUME_ID");
        CharaData = new CharaSaveData("CHARA_ID");
        FurnitureData = new FurnitureSaveData("TYPE_ID");
        IllustSaveData = new IllustSaveData("ILLUST_ID");
        FavoriteCosData = new FavoriteCosData("SET_ID");
        MusicSaveData = new MusicSaveData("MUSIC_ID");
    }
    public void update()
    {
        _update();
    }
    /// <summary>
    /// Sets eSaveData to LOADING and then reads the file synchronously, so LOADING is replaced
    /// within this same call.
    /// </summary>
    public void loadAll()
    {
        //読み込み開始
        eSaveData = E_SAVEDATA.LOADING;
        string fileDir = SingletonMono<SW_Mng>.Instance.getAppDir();
        string saveName = SingletonMono<SW_Mng>.Instance.getSaveName(SAVEDATA_NAME);
        // The file name and directory come from SW_Mng, in the same way saveData builds them.
        this._onSaveData_Load(GS_FileMng.loadData_obj(saveName, fileDir), false);
        // Runs after the wrappers have received loaded data. For a missing file it runs on the
        // empty wrappers, before initializeData.
        MusicSaveData.checkMusicLv();
    }
    /// <summary>
    /// Always rebuilds and writes every category, whatever E_DATA values are passed. For example,
    /// checkAllClear's saveData(E_DATA.U_COMMON) writes the whole file.
    /// </summary>
    public void saveData(params E_DATA[] eData)
    {
        Debug.Log("saveData");
        // Play time is updated first, so the common data copied below includes it.
        Singleton<GameData>.Instance.CommonData.setPlayTime();
        // Each wrapper's current data overwrites its field in save. Keycodes, controllers and
        // achievements need no copy, because they are edited in save directly.
        save.commonData = CommonData.getData();
        save.settingData = SettingData.getData();
        save.stageData = StageData.getData();
        save.houseData = HouseData.getData();
        save.suspendData = SuspendData.getData();
        save.costumeData = CostumeData.getData();
        save.charaData = CharaData.getData();
        save.furnitureData = FurnitureData.getData();
        save.illustData = IllustSaveData.getData();
        save.favoriteCosData = FavoriteCosData.getData();
        save.musicData = MusicSaveData.getData();
        string fileDir = SingletonMono<SW_Mng>.Instance.getAppDir();
        string saveName = SingletonMono<SW_Mng>.Instance.getSaveName(SAVEDATA_NAME);

        // The full SaveData object is serialized to one file, so a save always replaces every
        // category at once.
        GS_FileMng.saveData_obj(save, saveName, fileDir);
    }
    /// <summary>
    /// Resets every wrapper and rebuilds the input and achievement lists to their defaults. With
    /// bFirst it also picks a window size for this screen and writes the result to disk.
    /// </summary>
    public void initializeData(bool bFirst)
    {
        Debug.Log("initSaveData");
        CommonData.initData();
        SettingData.initData();
        StageData.initData();
        HouseData.initData();
        SuspendData.initData();
        CostumeData.initData();
        CharaData.initData();
        FurnitureData.initData();
        IllustSaveData.initData();
        FavoriteCosData.initData();
        MusicSaveData.initData();

        // Takes the freshly reset settings, so the window fields set below start from defaults.
        save.settingData = SettingData.getData();
        // Clearing before refilling keeps the list at exactly PlayerMax entries, one per player
        // index used in the SYNC bindings.
        save.listController.Clear();
        for (int i = 0; i < Config.game.PlayerMax; i++)
        {
            save.listController.Add(new U_CONTROLLER());
            save.listController[i].initialize();
        }
        // Keyboard entries are capped at KEYBOARD_PLAYER_MAX. Each initialize(i) receives the
        // player index, so players can start with different keys.
        save.listKeycode.Clear();
        for (int i = 0; i < Mathf.Min(Config.game.PlayerMax, GameDef.KEYBOARD_PLAYER_MAX); i++)
        {
            save.listKeycode.Add(new U_KEYCODE());
            save.listKeycode[i].initialize(i);
        }

        // 実績
        dicAchievement.Clear();
        // One entry for each achievement index below MAX, keyed by the index as a decimal string,
        // as unlockAchievement expects. For example, index 3 is stored under "3".
        for (int i = 0; i < (int)Conf_Platform.E_ACHIEVEMENT.MAX; ++i)
        {
            dicAchievement.Add(i.ToString(), new U_ACHIEVEMENT() { ID = i, UNLOCK = 0 });
        }

        // Default display: fullscreen, at the largest configured window size that fits the last
        // entry of Screen.resolutions.
        if (bFirst)
        {
            {
                save.settingData.WINDOW_SIZE = (byte)1;
                save.settingData.FULLSCREEN = (byte)1;
                int maxWidthHeightIndex = 1;
                // Only the last entry of Screen.resolutions is compared, so it stands for the
                // largest size the display offers.
                int maxResolutionIndex = Screen.resolutions.Length - 1;
                // The scan starts at index 1 and stops at the first size that does not fit, so
                // WindowSize must be in ascending order. For example, with sizes 1280x720,
                // 1920x1080 and 2560x1440 at indices 1–3 and a 1920x1080 display, index 1 fits,
                // index 2 fits, and index 3 breaks, giving 2.
                for (int i = 1; i < Config.game.WindowSize.Length; i++)
                {
                    // 含める比較
                    if (Screen.resolutions[maxResolutionIndex].width >= Config.game.WindowSize[i].x &&
                        Screen.resolutions[maxResolutionIndex].height >= Config.game.WindowSize[i].y)
                    {
                        maxWidthHeightIndex = i;
                    }
                    else
                    {
                        break;  // もうすこし大きくなることはないと判断
                    }
                }

                // The byte stored here is what the SYNC step later uses to index
                // Config.game.WindowSize.
                save.settingData.WINDOW_SIZE = (byte)maxWidthHeightIndex;
            }
            // Pushes the edited settings back into SettingData. saveData rebuilds save.settingData
            // from SettingData.getData(), so without this step these window values would not reach
            // the file.
            SettingData.setData(save.settingData);
        }

        if (bFirst)
        {
            // Persisting immediately means the next launch finds a file and takes the LOADED path.
            saveData();
        }
    }

    //言語設定に合わせて文字列取得
    public string getLabel(string sLabel)
    {
        // Uses the language currently set in GameMaster.
        return getLabel(sLabel, GameMaster.LANGUAGE_IDX);
    }

    //言語設定を指定して文字列取得
    public string getLabel(string sLabel, Conf_Platform.E_LANGUAGE language)
    {
        // Both the label row and the language column must exist. Otherwise a visible marker string
        // is returned instead of throwing.
        if (!LanguageCsvData.ContainsKey(sLabel) ||
            !LanguageCsvData[sLabel].ContainsKey(language.ToString()))
        {
            //ない場合はラベル表示
            return "[NG]" + sLabel + ":" + language.ToString();
        }
        // The stored cell is an object and is cast to string for display.
        return (string)LanguageCsvData[sLabel][language.ToString()];
    }
    public string getCurrentStageBgmKey()
    {
        // Any type other than SP picks its BGM key directly from the last selected stage type.
        GameDef.E_STAGE useBgmKeyStage = LastSelectedStageCharaType;
        if (useBgmKeyStage == GameDef.E_STAGE.SP)
        {
            // For SP the stage value is derived from the last SP tab plus one. For example, tab 0
            // maps to the E_STAGE value 1 and tab 2 to value 3.
            useBgmKeyStage = (GameDef.E_STAGE)(Singleton<GameData>.Instance.CommonData.getLastPlayTabSp() + 1);
        }
        return SettingData.getBgmKey(useBgmKeyStage);
    }

    /// <summary>
    /// シャッフルキューの生成
    /// </summary>
    public void generateMainMenuBgmShuffleQueue()
    {
        // The queue is built only once. Later calls keep the existing order, so the shuffle is not
        // reshuffled between scenes.
        if (MainMenuBgmShuffleQueue != null)
        {
            return;
        }
        MainMenuBgmShuffleQueue = new Queue<int>();

        // 重複しない乱数列を取得してキューに追加
        var randInts = GS_Math.getNotConflictRandom(MusicTable.getTableData().Count);
        for (int i = 0; i < randInts.Count; i++)
        {
            // Each value from getNotConflictRandom is stored plus one. For example, a value 0
            // becomes music ID 1, and a table of 5 entries gives 5 queued IDs.
            MainMenuBgmShuffleQueue.Enqueue(randInts[i] + 1);
        }
    }
    /// <summary>
    /// 次に再生するBGMのIDを取得
    /// </summary>
    /// <returns></returns>
    public int getMainMenuNextShufflePlayBgmId()
    {
        // The ID is rotated to the back, so the queue cycles through the same order forever. For
        // example, [3,1,2] returns 3 and leaves [1,2,3]. generateMainMenuBgmShuffleQueue must have
        // run first.
        int playId = MainMenuBgmShuffleQueue.Dequeue();
        MainMenuBgmShuffleQueue.Enqueue(playId);
        return playId;
    }

    /// <summary>
    /// シャッフルキューの生成
    /// </summary>
    public void generatePuzzleBgmShuffleQueue()
    {
        // Built independently of the main menu queue, so the two can play in different orders.
        if (PuzzleBgmShuffleQueue != null)
        {
            return;
        }
        PuzzleBgmShuffleQueue = new Queue<int>();

        // 重複しない乱数列を取得してキューに追加
        var randInts = GS_Math.getNotConflictRandom(MusicTable.getTableData().Count);
        for (int i = 0; i < randInts.Count; i++)
        {
            // Same plus-one mapping as the main menu queue.
            PuzzleBgmShuffleQueue.Enqueue(randInts[i] + 1);
        }
    }
    /// <summary>
    /// 次に再生するBGMのIDを取得
    /// </summary>
    /// <returns></returns>
    public int getPuzzleNextShufflePlayBgmId()
    {
        // Same rotation as the main menu version. generatePuzzleBgmShuffleQueue must have run
        // first.
        int playId = PuzzleBgmShuffleQueue.Dequeue();
        PuzzleBgmShuffleQueue.Enqueue(playId);
        return playId;
    }
    /// <summary>
    /// 背景BGM・VOをアンロード
    /// </summary>
    public void unloadAllBGM()
    {
        StringBuilder sb = new StringBuilder();
        // Music IDs run from 1 to this count inclusive, matching the IDs used by the shuffle
        // queues.
        int MaxMusicCount = MusicTable.getMaxMusicCount();
        string resourceKey = "";
        // Each music ID has three clips to unload, keyed by its resource key with the suffixes
        // _onVo, _offVo and _loop. For example, a key K gives K_onVo, K_offVo and K_loop.
        for (int i = 1; i <= MaxMusicCount; i++)
        {
            resourceKey = MusicTable.getResourceKey(i);
            sb.AppendFormat("{0}_onVo", resourceKey);
            Singleton<GS_AudioMng>.Instance.unloadAudioClip(sb.ToString(), false);
            // The builder is cleared after each use, so the next key does not get appended to the
            // previous one.
            sb.Clear();
            sb.AppendFormat("{0}_offVo", resourceKey);
            Singleton<GS_AudioMng>.Instance.unloadAudioClip(sb.ToString(), false);
            sb.Clear();
            sb.AppendFormat("{0}_loop", resourceKey);
            Singleton<GS_AudioMng>.Instance.unloadAudioClip(sb.ToString(), false);
            sb.Clear();
        }
    }

    /// <summary>
    /// AllClear判定
    /// </summary>
    public void checkAllClear()
    {
        // Only checked while the state is still NONE. Once it becomes READY_MSG, the message flag
        // is raised at most once.
        if (CommonData.getAllClearState() == CommonSaveData.E_ALL_CLEAR_STATE.NONE)
        {
            int stageCount = StageData.getTotalStageCount();
            int stageClearCount = StageData.getClearCount();
            // Compares the total stage count with the cleared count. For example, 120 of 120
            // raises the flag, while 119 does not.
            if (stageCount == stageClearCount)
            {
                // クリア数がステージ数と一致したらおめでとうメッセージフラグ立てる
                CommonData.setAllClearState(CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG);
                // Saved at once so the flag survives a restart before the message is shown.
                saveData(E_DATA.U_COMMON);
            }
        }
    }

    /// <summary>
    /// SP-AllClear判定
    /// </summary>
    public void checkSpAllClear()
    {
        // Same one-time pattern as checkAllClear, but StageData decides the SP condition.
        if (CommonData.getSpAllClearState() == CommonSaveData.E_ALL_CLEAR_STATE.NONE)
        {
            if (StageData.isSpAllClear())
            {
                CommonData.setSpAllClearState(CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG);
                saveData(E_DATA.U_COMMON);
            }
        }
    }

    /// <summary>
    /// キャラクラア判定
    /// </summary>
    public void checkCharaClear()
    {
        // Walks the E_STAGE values from MIKU to KAITO inclusive, so it relies on those values
        // being contiguous in the enum. Each newly cleared type triggers its own full save.
        for (var type = GameDef.E_STAGE.MIKU; type <= GameDef.E_STAGE.KAITO; ++type)
        {
            if (CommonData.getCharaClearState(type) == CommonSaveData.E_ALL_CLEAR_STATE.NONE)
            {
                if (StageData.isCharaClear(type))
                {
                    CommonData.setCharaClearState(type, CommonSaveData.E_ALL_CLEAR_STATE.READY_MSG);
                    saveData(E_DATA.U_COMMON);
                }
            }
        }
    }
	
    public void applicationExit()
    {
        // Records play time before the final save. saveData also updates play time itself.
        CommonData.setPlayTime();
        saveData();
    }

    /// <summary>
    /// Decides whether the achievement's condition holds, marks it in the save data, and reports it
    /// to the platform. Nothing is saved to disk here.
    /// </summary>
    public void unlockAchievement(Conf_Platform.E_ACHIEVEMENT eAchievement)
    {
        var achievement = false;

        // Achievements without a case, or whose check fails, leave achievement false, so nothing
        // is marked or sent for them.
        switch (eAchievement)
        {
            // These cases unlock whenever called, so the caller is responsible for having met the
            // condition.
            case Conf_Platform.E_ACHIEVEMENT.WELCOME:
            case Conf_Platform.E_ACHIEVEMENT.DRESS_UP:
            case Conf_Platform.E_ACHIEVEMENT.DECORATION:
            case Conf_Platform.E_ACHIEVEMENT.FAVORITE_SONG:
            case Conf_Platform.E_ACHIEVEMENT.MUSIC_FAN:
                achievement = true;
                break;
            case Conf_Platform.E_ACHIEVEMENT.MIKU_FAN:
                if (StageData.isClearNormal(GameDef.E_CHARA.MIKU))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.RIN_FAN:
                if (StageData.isClearNormal(GameDef.E_CHARA.RIN))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.LEN_FAN:
                if (StageData.isClearNormal(GameDef.E_CHARA.LEN))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.LUKA_FAN:
                if (StageData.isClearNormal(GameDef.E_CHARA.LUKA))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.MEIKO_FAN:
                if (StageData.isClearNormal(GameDef.E_CHARA.MEIKO))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.KAITO_FAN:
                if (StageData.isClearNormal(GameDef.E_CHARA.KAITO))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.MIKU_HOLIC:
                if (StageData.isClearSp(GameDef.E_CHARA.MIKU))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.RIN_HOLIC:
                if (StageData.isClearSp(GameDef.E_CHARA.RIN))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.LEN_HOLIC:
                if (StageData.isClearSp(GameDef.E_CHARA.LEN))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.LUKA_HOLIC:
                if (StageData.isClearSp(GameDef.E_CHARA.LUKA))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.MEIKO_HOLIC:
                if (StageData.isClearSp(GameDef.E_CHARA.MEIKO))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.KAITO_HOLIC:
                if (StageData.isClearSp(GameDef.E_CHARA.KAITO))
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.YUKINE_LOVE:
                // This one checks SP clears with E_CHARA.NONE instead of a named character.
                if (StageData.isClearSp(GameDef.E_CHARA.NONE))
                {
                    achievement = true;
                }
                break;
            // Unlocks unconditionally, like the first group.
            case Conf_Platform.E_ACHIEVEMENT.PUZZLE_MASTER:
                achievement = true;
                break;
            case Conf_Platform.E_ACHIEVEMENT.MUSIC_COLLECTOR:
                if (MusicSaveData.isOpenAll())
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.ROOMITEM_COLLECTOR:
                if (FurnitureData.isHasAll())
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.COSTUME_COLLECTOR:
                if (CostumeData.isHasAll())
                {
                    achievement = true;
                }
                break;
            case Conf_Platform.E_ACHIEVEMENT.THANKYOU:
                if (IllustSaveData.has39())
                {
                    achievement = true;
                }
                break;
        }
        if (achievement)
        {
            // The dictionary key is the achievement's integer value as a string, matching how
            // initializeData builds it.
            dicAchievement[((int)eAchievement).ToString()].UNLOCK = (byte)1;
            GamePlatform.unlockAchievement((int)eAchievement);
            Debug.Log("unlock Achievement : " + eAchievement.ToString());
        }
        // 全実績解除実績
        var lockedRecords = dicAchievement.Where(x => x.Value.UNLOCK == 0).ToArray();
        // Runs on every call, whether or not anything was unlocked above. Allowing one locked
        // entry leaves room for MEISTER's own entry, which this block itself sets. For example,
        // with 20 entries and 19 unlocked, MEISTER is unlocked, and it is sent again on each later
        // call while the condition holds.
        if (lockedRecords.Length <= 1)
        {
            dicAchievement[((int)Conf_Platform.E_ACHIEVEMENT.MEISTER).ToString()].UNLOCK = (byte)1;
            GamePlatform.unlockAchievement((int)Conf_Platform.E_ACHIEVEMENT.MEISTER);
            Debug.Log("unlock Achievement : " + Conf_Platform.E_ACHIEVEMENT.MEISTER.ToString());
        }
        // Stats are sent to the store only when this call's own achievement was unlocked.
        if (achievement)
        {
            GamePlatform.sendStoreStats();
        }
    }

    /// <summary>
    /// Resets each achievement index below MAX on the platform only. The local dicAchievement flags
    /// are left as they are.
    /// </summary>
    public void resetAchievementAll()
    {
        Debug.Log("resetAchievementAll");

        for (int i = 0; i < (int)Conf_Platform.E_ACHIEVEMENT.MAX; ++i)
        {
            GamePlatform.resetAchievement(i);
        }
        GamePlatform.sendStoreStats();
    }

    /// <summary>
    /// 言語ごとの文字設定時(起動時の初期化時・言語切替時)にフォントアセットをロード
    /// </summary>
    public void loadLanguageFontAsset()
    {
        // The language index selects a font entry in the platform config, and that entry indexes
        // FONT_NAME to get the asset folder name.
        string fontName = Conf_Platform.FONT_NAME[(int)Config.platform.Font[((int)GameMaster.LANGUAGE_IDX)]];
        // When the language's font is already loaded, nothing is released or reloaded.
        if(fontName != sFontName)
        {
             // An empty name means no font set has been loaded yet, so release is skipped on the
             // first call. The release keys must match the load keys below one for one.
             if(string.IsNullOrEmpty(sFontName) == false)
            { 
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0} SDF.asset", sFontName));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Footer));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Header));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Mission_KAITO));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Mission_Len));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Mission_Luka));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Mission_MEIKO));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Mission_Miku));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Mission_Rin));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Outline));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Pause_Select));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Pause_Title));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Pause_Title_Shadow));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Result));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Time));
                SingletonMono<GS_AddressablesMng>.Instance.release(string.Format("{0}/{0}_{1}.mat", sFontName, Conf_Platform.E_FONTMATERIAL.Writter));
             }

            if(fontName != sFontName)
            {
                // Loads the SDF font asset plus 15 materials. Keys follow "name/name SDF.asset"
                // and "name/name_Material.mat"; for example, font F with Footer gives
                // "F/F_Footer.mat".
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0} SDF.asset", fontName));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Footer));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Header));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Mission_KAITO));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Mission_Len));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Mission_Luka));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Mission_MEIKO));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Mission_Miku));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Mission_Rin));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Outline));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Pause_Select));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Pause_Title));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Pause_Title_Shadow));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Result));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Time));
                SingletonMono<GS_AddressablesMng>.Instance.load(string.Format("{0}/{0}_{1}.mat", fontName, Conf_Platform.E_FONTMATERIAL.Writter));
                
                // Recording the name is what lets the next language change release this set.
                sFontName = fontName;
            }
        }
    }
}

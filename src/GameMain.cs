/*
 * Runs the game's top-level lifecycle as a singleton. init must run first: it stores the Boot
 * object, sets frame rate and vsync from Config, initialises each manager, sets up master and save
 * data, then preloads common sounds and the six character prefabs. update advances audio, windows,
 * pages and save data in that order. changeScene records the old scene number, releases pages and
 * starts the scene load as a coroutine on the stored Boot, so calling it before init has no Boot
 * to run on.
 */
using UnityEngine;
using UnityEngine.Diagnostics;
using UnityEngine.Events;

public class GameMain : Singleton<GameMain>
{
    public enum E_ERROR_CODE
    {
        NONE = 0,
    }


    /// <summary>
    /// Scene numbers are E_SCENE values stored as int, and changeScene uses them to index
    /// Conf_Game.SceneName.
    /// </summary>
    public int nSceneNum;
    public int nSceneNumPrev;


    UnityAction onClickEscape;

    public GameMain()
    {
    }

    ~GameMain()
    {
    }

    Boot boot;
    public void init(Boot boot)
    {
        this.boot = boot;

        //初期化
        nSceneNum = 0;
        nSceneNumPrev = 0;

        //フレームレート設定
        Application.targetFrameRate = (int)Config.game.BootFps;
        QualitySettings.vSyncCount = (int)Config.game.BootVsync;

        // アドレッサブルの初期化
        GS_AddressablesMng.Instance.init();

        //シーン管理の初期化
        GS_SceneMng.Instance.init();

        //ページ管理初期化
        GS_PageMng.Instance.init();

        //オーディオ管理初期化
        GS_AudioMng.Instance.init();

        // アセットバンドル管理初期化
        GS_AssetBundleMng.Instance.init();

        //ウィンドウ管理の初期化
        GS_WindowMng.Instance.init();

        //スプライト初期化
        GX_Sprite.Instance.init();

        //ゲームデータ
        GameMaster.setup();
        //セーブ管理
        GameData.Instance.setup();
        //共通音声データの登録
        {
            // These loads run only after GS_AudioMng and GS_AddressablesMng have been initialised
            // above.
            GS_AudioMng.Instance.loadAudioClip(GameDef.SE_ENTER, GS_AudioMng.E_LOAD_TYPE.GAME);
            GS_AudioMng.Instance.loadAudioClip(GameDef.SE_CANCEL, GS_AudioMng.E_LOAD_TYPE.GAME);
            GS_AudioMng.Instance.loadAudioClip(GameDef.SE_CURSOR, GS_AudioMng.E_LOAD_TYPE.GAME);
            GS_AudioMng.Instance.loadAudioClip(GameDef.SE_CHECK, GS_AudioMng.E_LOAD_TYPE.GAME);
            GS_AudioMng.Instance.loadAudioClip(GameDef.SE_CHANGE_TAB, GS_AudioMng.E_LOAD_TYPE.GAME);


            // キャラクタのアセットをロード

            // ミク
            GS_AddressablesMng.Instance.load(GameDef.getCharaPrefabKey(GameDef.E_CHARA.MIKU));

            // リン
            GS_AddressablesMng.Instance.load(GameDef.getCharaPrefabKey(GameDef.E_CHARA.RIN));

            // レン
            GS_AddressablesMng.Instance.load(GameDef.getCharaPrefabKey(GameDef.E_CHARA.LEN));

            // ルカ
            GS_AddressablesMng.Instance.load(GameDef.getCharaPrefabKey(GameDef.E_CHARA.LUKA));

            // メイコ
            GS_AddressablesMng.Instance.load(GameDef.getCharaPrefabKey(GameDef.E_CHARA.MEIKO));
            // カイト
            GS_AddressablesMng.Instance.load(GameDef.getCharaPrefabKey(GameDef.E_CHARA.KAITO));
        }
    }
    public void remove()
    {
    }

    public void update()
    {
        Singleton<GS_AudioMng>.Instance.update();

        // ページ管理をアップデート
        Singleton<GS_WindowMng>.Instance.update();
        Singleton<GS_PageMng>.Instance.update();

        Singleton<GameData>.Instance.update();
    }

    public void changeScene(Conf_Game.E_SCENE eScene)
    {
        Debug.Log("=== Change Scene! : " + (Conf_Game.E_SCENE)nSceneNum + " → " + eScene + " ===");
        nSceneNumPrev = nSceneNum;
        nSceneNum = (int)eScene;

        Singleton<GS_PageMng>.Instance.release();

        // SceneName is indexed by the enum's number, so its entries must follow E_SCENE order.
        boot.StartCoroutine(Singleton<GS_SceneMng>.Instance.changeScene(Conf_Game.SceneName[nSceneNum]));
    }


    /// <summary>
    /// 最後にシーン名に合致したシーン番号を取得
    ///</summary>
    public Conf_Game.E_SCENE getPrevScene()
    {
        string current = Singleton<GS_SceneMng>.Instance.getPrevSceneName();
        int prev = 0;
        if (current == null) return Conf_Game.E_SCENE.BOOT;

        // Every name is tested, and the last one contained in the previous scene name wins. With
        // hypothetical names "Title" at 1 and "TitleMenu" at 2, a previous name "TitleMenu" gives
        // 2. If nothing matches, the result stays 0.
        for (int i = 0; i < Conf_Game.SceneName.Length; i++)
        {
            if (current.Contains(Conf_Game.SceneName[i]))
            {
                prev = i;
            }
        }

        return (Conf_Game.E_SCENE)prev;
    }



    public void setOnClickEscape(UnityAction act)
    {
        // Assignment replaces any earlier handler instead of adding to it.
        onClickEscape = act;
    }
}

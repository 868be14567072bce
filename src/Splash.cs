using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スプラッシュクラス.
/// </summary>
public class Splash : SceneBase
{
	/// <summary>
	/// フェーズ.
	/// </summary>
	private enum E_PHASE
	{
		NONE,
		SETUP,			// セットアップ
		FADE_IN,		// フェードイン
		FADE_IN_NEXT,   // 次フェードイン
		PLAY,			// ゲームメイン
		START_WAIT,		// スタートウェイト
		FADE_OUT_NEXT,  // 次フェードアウト
		FADE_OUT,		// フェードアウト（終了）
		MAX			    // 要素数
	};

	// モード.
	private E_PHASE ePhase;

	// ロゴインデックス.
	private int nLogoIdx;

	/// <summary>
	/// フェード画像.
	/// </summary>
	public Image imgFade;

	/// <summary>
	/// スプラッシュオブジェクトリスト.
	/// </summary>
	public GameObject[] splashObjecs;

	/// <summary>
	/// スタートタイム.
	/// 現在のシーンが開始されたとき(一時停止を除く)からの経過時間（秒）を返します。.
	/// </summary>
	private float fStartTime;

	/// <summary>
	/// ロゴの更新にかける時間.
	/// </summary>
	private float fFadeTime;

	/// <summary>
	/// 描画する時間.
	/// </summary>
	private float fDrawTime;

	/// <summary>
	/// フェード色.
	/// </summary>
	private Color colFade;

	/// <summary>
	/// フェード時間.
	/// </summary>
	private const float TIME_FADE_NORMAL = 1.0f;

	/// <summary>
	/// スプラッシュ描画時間.
	/// </summary>
	private const float TIME_SPLASH_DRAW = 2.0f;

	/// <summary>
	/// 初期起動.
	/// </summary>
	void Awake()
	{
		// 生成.
		setup();

		// UI用レイアウトを作成.
		setUiCanvas();

		// フェード色を取得.
		colFade = imgFade.color;

		// ロゴの番号を初期化
		nLogoIdx = 0;

		// Every logo is shown for 2 seconds after its fade-in unless input skips ahead.
		fDrawTime = TIME_SPLASH_DRAW;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Start()
	{
        // シーンで使うデータをロードしておく
        SingletonMono<GS_AddressablesMng>.Instance.loadLabel("Common");

        //ハコニワコントローラを入力登録する前にコントローラ確認する
        GameInput.updateConnectDevice();

        //ステージ選択画面とその後のゲームシーンに必要なデータをあらかじめロード
        SingletonMono<GS_AddressablesMng>.Instance.loadLabel("StageSelect");
        // Loaded here during the splash, so the stage select and game scenes can use these without
        // a delay at first use.
        SingletonMono<GS_AddressablesMng>.Instance.load("PuzzleIcon_Miku");
        SingletonMono<GS_AddressablesMng>.Instance.load("PuzzleIcon_Rin");
        SingletonMono<GS_AddressablesMng>.Instance.load("PuzzleIcon_Len");
        SingletonMono<GS_AddressablesMng>.Instance.load("PuzzleIcon_Luka");
        SingletonMono<GS_AddressablesMng>.Instance.load("PuzzleIcon_Meiko");
        SingletonMono<GS_AddressablesMng>.Instance.load("PuzzleIcon_Kaito");
        string lankAtlasName = GameDef.getStageIconAtlasName(GameDef.E_STAGE.SP);
        SingletonMono<GS_AddressablesMng>.Instance.load(lankAtlasName);

        // フェーズ遷移
        ePhase = E_PHASE.SETUP;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		// フェーズ別更新.
		switch (ePhase)
		{
			case E_PHASE.SETUP:
				_updateSetup();
				break;

			case E_PHASE.FADE_IN:
				_updateFadeIn();
				break;

			case E_PHASE.FADE_IN_NEXT:
				_updateFadeInNext();
				break;

			case E_PHASE.PLAY:
				_updatePlay();
				break;

			case E_PHASE.FADE_OUT_NEXT:
				_updateFadeOutNext();
				break;

			case E_PHASE.FADE_OUT:
				_updateFadeOut();
				break;
		}

		// fadeを更新.
		imgFade.color = colFade;
	}

	/// <summary>
	/// セットアップ待ち.
	/// </summary>
	private void _updateSetup()
	{
		// 始めに一度だけ起動されるなら、終了.
		if (Singleton<GameData>.Instance.IS_PLAY == false)
		{
            // SETUP is kept until GameData.IS_PLAY becomes true, so the logos never start before
            // that.
            return;
		}

        // 開始時刻を更新.
        fStartTime = Time.time;
		
		// スプラッシュ切替
		fFadeTime = TIME_FADE_NORMAL;
		// nLogoIdx is 0 here, so this shows the first logo; an empty splashObjecs would throw at
		// this point.
		_switchingDisplay();
		colFade.a = 1.0f;
		// Fully opaque local overlay first, then fading in over 1 second from FADE_IN_NEXT, so the
		// first logo never appears unfaded.
		SingletonMono<GS_FadeMng>.Instance?.drawFade(1);
		SingletonMono<GS_FadeMng>.Instance?.startFadeIn();

		// フェーズ遷移.
		ePhase = E_PHASE.FADE_IN_NEXT;
	}

	/// <summary>
	/// フェードイン待ち.
	/// </summary>
	private void _updateFadeIn()
	{
		if (SingletonMono<GS_FadeMng>.Instance.isFade() == true)
		{
			return;
		}

		fStartTime = Time.time;

		// フェーズ遷移.
		ePhase = E_PHASE.PLAY;
	}

	/// <summary>
	/// 次フェードイン待ち.
	/// </summary>
	private void _updateFadeInNext()
	{
		// 経過率を求める.
		float fLate = (Time.time - fStartTime) / fFadeTime;
		// Alpha goes 1 to 0 over fFadeTime; for example, 0.25 s into a 1 s fade gives alpha 0.75.
		// Values go below 0 until the frame that ends the phase.
		colFade.a = 1.0f - fLate;

		// 時間が来ればループ終了.
		if (fLate < 1.0f)
		{
			return;
		}

		fStartTime = Time.time;

		// フェーズ遷移.
		ePhase = E_PHASE.PLAY;
	}

	/// <summary>
	/// ゲーム.
	/// </summary>
	private void _updatePlay()
	{
		// 入力情報を取得.
		_updateInput();

		// 一定時間以上であれば
		if (Time.time - fStartTime >= fDrawTime)
		{
			// 次へ
			_checkNext();
		}
	}

	/// <summary>
	/// 次フェードアウト待ち.
	/// </summary>
	private void _updateFadeOutNext()
	{
		// 経過率を求める.
		float fLate = Mathf.Clamp((Time.time - fStartTime) / fFadeTime, 0.0f, 1.0f);
		// Clamped so alpha stays between 0 and 1; it reaches 1 (fully covered) before the logo is
		// switched.
		colFade.a = fLate;

		// 時間が来なければ終了.
		if (fLate < 1.0f)
		{
			return;
		}

		// ロゴ切替
		_switchingDisplay();

		// 開始時刻を更新.
		fStartTime = Time.time;

		// フェーズ遷移.
		ePhase = E_PHASE.FADE_IN_NEXT;
	}

	/// <summary>
	/// フェードアウト待ち.
	/// </summary>
	private void _updateFadeOut()
	{
		if (SingletonMono<GS_FadeMng>.Instance.isFade() == true)
		{
			return;
		}

		// シーン遷移.
		Singleton<GameMain>.Instance.changeScene(Conf_Game.E_SCENE.TITLE);

		// フェーズ遷移.
		ePhase = E_PHASE.NONE;
	}

	/// <summary>
	/// 入力情報更新.
	/// </summary>
	private void _updateInput()
	{
		// Input skips a logo only when the last input came from the keyboard.
		if (GameInput.getKeyDown(GS_Input.E_KEY.A) || GameInput.getCancelKey())
		{
			if (GameInput.KEY_TYPE == GS_Input.E_KEY_TYPE.Keyboard)
			{
				// 次へ.
				_checkNext();
			}
		}
	}

	/// <summary>
	/// 次へのチェック.
	/// </summary>
	private void _checkNext()
	{
		// ロゴタイプIDを１つ進める.
		nLogoIdx++;

		// まだ最後でなければ.
		if (nLogoIdx < splashObjecs.Length)
		{
			// フェードの時間を求める.
			fFadeTime = TIME_FADE_NORMAL;

			// 開始時刻を更新.
			fStartTime = Time.time;

			// フェーズ遷移.
			ePhase = E_PHASE.FADE_OUT_NEXT;

			//画像、色等
			_setImageParam();
		}
		else
		{
			// フェードアウト開始.
			SingletonMono<GS_FadeMng>.Instance.startFadeOut(1);	

			// フェーズ遷移.
			ePhase = E_PHASE.FADE_OUT;
		}
	}

	/// <summary>
	/// 画像の設定.
	/// </summary>
	private void _setImageParam()
	{
		fDrawTime = TIME_SPLASH_DRAW;
	}

	/// <summary>
	/// 描画切替.
	/// </summary>
	private void _switchingDisplay()
	{
		// 一度全部非表示
		foreach (GameObject goObj in splashObjecs)
		{
			goObj.SetActive(false);
		}

		// 指定した表示ロゴを表示状態に.
		splashObjecs[nLogoIdx].SetActive(true);
	}

    /// <summary>
    /// ボタン押下時のコールバック（背景がクリックできちゃうからやむなく実装
    /// </summary>
    /// <param name="go"></param>
    public void onClick(GameObject go)
    {
        // Clicks are accepted only during PLAY, so a click during a fade cannot advance nLogoIdx
        // twice.
        if(ePhase == E_PHASE.PLAY)
        {
			// 次へ.
			_checkNext();
        }
    }
}

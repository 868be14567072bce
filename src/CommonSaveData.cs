/*
 * Keeps the game-wide save record of type U_COMMON and gives typed getters and setters over its
 * fields. _initData fills a fresh record with a new GUID-based ID and zeroed flags. The accessors
 * convert between the record's byte or int fields and bools, GameDef enums or E_ALL_CLEAR_STATE.
 * Play time is counted in whole seconds: updateStartTime marks a starting point on this instance,
 * setPlayTime adds the elapsed time to the record and moves the mark, and getPlayTime reports a
 * running total without writing it. The boolean accessors store 1 or 0 and read only 1 as true.
 */
using System;

/// <summary>
/// その他の保存データを保持
/// </summary>
public class CommonSaveData : BaseSaveData<U_COMMON>
{
	//enum
	public enum E_ALL_CLEAR_STATE : byte
	{
		/// <summary>
		/// The record stores these values as bytes, so casts go both ways: NONE is 0, READY_MSG is
		/// 1 and ALL_CLEAR is 2.
		/// </summary>
		NONE = 0,
		READY_MSG,
		ALL_CLEAR,
	}

	/// <summary>
	/// Lives only on this instance, not in data, and starts at 0, so until updateStartTime runs,
	/// elapsed time is measured from Time.time zero.
	/// </summary>
	private float startTime = 0f;
	
	// コンストラクタ
	public CommonSaveData()
	{}
	
	// 初期化
	protected override void _initData()
	{
		// ユニークIDの設定
		this.data.UNIQUE_ID = Guid.NewGuid().ToString("N");
		// 選択しているキャラのデフォ設定:ミクにしておきます
		this.data.SELECT_CHARA = 1;
		// プレイ時間のデフォ設定:0秒です
		this.data.PLAY_TIME = 0;
		// 最後に遊んだ問題のデフォ設定:無しです
		this.data.LAST_PLAY = "";
		// 最後に遊んだ問題のEx挿絵のタブ
		this.data.LAST_PLAY_TAB_SP = 0;
		// チュートリアルプレイの進行度は0
		this.data.IS_END_TUTORIAL = 0;
		// ガイドアシストの警告表示を行うか
		this.data.IS_CHECKED_GUIDE_ASSIST = 0;
		// オールクリア達成度:未達成
		this.data.IS_ALL_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;
		// スペシャルパズオールクリア達成度:未達成
		this.data.IS_SP_ALL_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;
		// キャラ解放 ミク 未達成
		this.data.IS_MIKU_STAGE_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;
		// キャラ解放 リン 未達成
		this.data.IS_RIN_STAGE_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;
		// キャラ解放 レン 未達成
		this.data.IS_LEN_STAGE_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;
		// キャラ解放 ルカ 未達成
		this.data.IS_LUKA_STAGE_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;
		// キャラ解放 メイコ 未達成
		this.data.IS_MEIKO_STAGE_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;
		// キャラ解放 カイト 未達成
		this.data.IS_KAITO_STAGE_CLEAR = (byte)E_ALL_CLEAR_STATE.NONE;

		// 追加ミニゲーム ミクロジ リリース前
		this.data.IS_ADDED_MIKU_LOGI = 0;
		// 追加ミニゲーム ミクジグソー リリース前
		this.data.IS_ADDED_MIKU_JIGSAW = 0;
		// 追加ミニゲーム たまごとり リリース前
		this.data.IS_ADDED_TAMAGOTORI = 0;

		// 追加ミニゲーム ミク星人 リリース前
		this.data.IS_ADDED_MIKU_HOSHI = 0;
	}

	#region 動作系
	// ユニークIDの数値部分を取得
	public int getHeadOfUniqueIdToInteger()
	{
		// string から 1文字切り出して、16進数としてパース
		int id = System.Int32.Parse(this.data.UNIQUE_ID.Substring(0, 1), System.Globalization.NumberStyles.HexNumber);
        // The "N" format set in _initData gives 32 hex digits, so only the first one is read and
        // the result is 0 to 15; for example, a leading 'c' gives 12. Int32.Parse throws if that
        // character is not a hex digit.
        return id;
	}
	#endregion
	
	#region 基本系のセーブ
	// 選択しているキャラのセット
	public void setSelectCharacter(GameDef.E_CHARA setChara)
	{
		// The enum is stored as a plain int with no range check.
		this.data.SELECT_CHARA = (int)setChara;
	}
	
	// 選択しているキャラの取得
	public GameDef.E_CHARA getSelectCharacter()
	{
		// Casts back whatever int is stored, so a value outside GameDef.E_CHARA comes back as an
		// unnamed enum value.
		return (GameDef.E_CHARA)this.data.SELECT_CHARA;
	}

	// 家のレベルを取得
	public int getHouseLv()
	{
		return this.data.HOUSE_LV;
	}

	// 家のレベルをセット
	public void setHouseLv(int setValue)
	{
		this.data.HOUSE_LV = setValue;
	}
	#endregion

	#region プレイ時間
	// 計測開始時間を記録しておく
	public void updateStartTime()
	{
		// UnityEngine.Time.time is in seconds, so the play-time sums below are in seconds.
		startTime = UnityEngine.Time.time;
	}
	
	public void setPlayTime()
	{
		// The elapsed time is cut to whole seconds before it is added, and updateStartTime then
		// moves the mark to the current time. With startTime 10.0 and Time.time 25.7, 15 is added
		// and the next interval starts at 25.7, so the 0.7 is not counted.
		data.PLAY_TIME += (int)(UnityEngine.Time.time - startTime);
		// Keeps the stored total within 0 to 3599999 (1000 * 60 * 60 - 1).
		data.PLAY_TIME = UnityEngine.Mathf.Clamp(data.PLAY_TIME, 0, 1000 * 60 * 60 - 1);
		updateStartTime();
	}
	
	// プレイ時間の取得
	public float getPlayTime()
	{
		// Applies the same truncation and cap as setPlayTime but does not touch data, so repeated
		// calls do not add the time twice.
		return UnityEngine.Mathf.Clamp((float)(data.PLAY_TIME + (int)(UnityEngine.Time.time - startTime)), 0f, 1000 * 60 * 60 - 1);		
	}

	#endregion

	#region 最後に遊んだ
	// 最後に遊んだ問題をセットする
	public void setLastPlay(string stageId)
	{
		this.data.LAST_PLAY = stageId;
	}

	// 最後に遊んだ問題を取得する
	public string getLastPlay()
	{
		return this.data.LAST_PLAY;
	}
	#endregion

	#region EXステージ最後に遊んだデータ
	/// <summary>
	/// Writes the same LAST_PLAY field as setLastPlay, so getLastPlay returns whichever stage ID
	/// was stored last, normal or Ex.
	/// </summary>
	public void setLastPlaySpData(int tab, string stageId)
	{
		data.LAST_PLAY_TAB_SP = tab;
		data.LAST_PLAY = stageId;
	}

	public int getLastPlayTabSp()
	{
		return data.LAST_PLAY_TAB_SP;
	}
	#endregion

	#region チュートリアル系処理
	// チュートリアル最後解いたかどうか
	public bool isEndTutorial()
	{
		// Any stored byte other than 1 reads as false.
		return this.data.IS_END_TUTORIAL == 1;
	}

	// チュートリアルの終了状態をセットする
	public void setEndTutorial(bool isEndTutorial)
	{
		this.data.IS_END_TUTORIAL = isEndTutorial ? (byte)1 : (byte)0;
	}
	#endregion
	
	#region ガイドアシスト系処理
	// ガイドアシストの警告表示を行うか
	public bool isCheckedGuideAssist()
	{
		return this.data.IS_CHECKED_GUIDE_ASSIST == 1;
	}

	// ガイドアシストの警告表示を行うか
	public void setCheckedGuideAssist(bool isCheckedGuideAssit)
	{
		this.data.IS_CHECKED_GUIDE_ASSIST = isCheckedGuideAssit ? (byte)1 : (byte)0;
	}
	#endregion

	#region オールクリア達成度系処理
	// オールクリア達成度の取得
	public E_ALL_CLEAR_STATE getAllClearState()
	{
		return (E_ALL_CLEAR_STATE)this.data.IS_ALL_CLEAR;
	}

	// オールクリア達成度の更新
	public void setAllClearState(E_ALL_CLEAR_STATE state)
	{
		this.data.IS_ALL_CLEAR = (byte)state;
	}
	#endregion

	#region スペシャル・パズルオールクリア達成度系処理
	// スペシャル・パズルオールクリア達成度の取得
	public E_ALL_CLEAR_STATE getSpAllClearState()
	{
		return (E_ALL_CLEAR_STATE)this.data.IS_SP_ALL_CLEAR;
	}

	// スペシャル・パズルオールクリア達成度の更新
	public void setSpAllClearState(E_ALL_CLEAR_STATE state)
	{
		this.data.IS_SP_ALL_CLEAR = (byte)state;
	}
	#endregion

	#region キャラ・ステージ解放系処理
	// キャラ・ステージ解放達成度の取得
	public E_ALL_CLEAR_STATE getCharaClearState(GameDef.E_STAGE chara)
	{

		// Maps each E_STAGE value to its own byte field; getCharaClearState and setCharaClearState
		// must list the same cases.
		switch (chara)
		{
			case GameDef.E_STAGE.MIKU:
				return (E_ALL_CLEAR_STATE)this.data.IS_MIKU_STAGE_CLEAR;
			case GameDef.E_STAGE.RIN:
				return (E_ALL_CLEAR_STATE)this.data.IS_RIN_STAGE_CLEAR;
			case GameDef.E_STAGE.LEN:
				return (E_ALL_CLEAR_STATE)this.data.IS_LEN_STAGE_CLEAR;
			case GameDef.E_STAGE.LUKA:
				return (E_ALL_CLEAR_STATE)this.data.IS_LUKA_STAGE_CLEAR;
			case GameDef.E_STAGE.MEIKO:
				return (E_ALL_CLEAR_STATE)this.data.IS_MEIKO_STAGE_CLEAR;
			case GameDef.E_STAGE.KAITO:
				return (E_ALL_CLEAR_STATE)this.data.IS_KAITO_STAGE_CLEAR;
			default:
				// Stages without a field of their own always read as not reached.
				return E_ALL_CLEAR_STATE.NONE;
		}
	}
	// キャラ・ステージ解放達成度の更新
	public void setCharaClearState(GameDef.E_STAGE chara, E_ALL_CLEAR_STATE state)
	{
		switch (chara)
		{
			case GameDef.E_STAGE.MIKU:
				this.data.IS_MIKU_STAGE_CLEAR = (byte)state;
				break;
			case GameDef.E_STAGE.RIN:
				this.data.IS_RIN_STAGE_CLEAR = (byte)state;
				break;
			case GameDef.E_STAGE.LEN:
				this.data.IS_LEN_STAGE_CLEAR = (byte)state;
				break;
			case GameDef.E_STAGE.LUKA:
				this.data.IS_LUKA_STAGE_CLEAR = (byte)state;
				break;
			case GameDef.E_STAGE.MEIKO:
				this.data.IS_MEIKO_STAGE_CLEAR = (byte)state;
				break;
			case GameDef.E_STAGE.KAITO:
				this.data.IS_KAITO_STAGE_CLEAR = (byte)state;
				break;
			default:
				// Stages without a field of their own are ignored, so setting them has no effect.
				break;
		}

	}
	#endregion

	#region 追加ミニゲームの解放情報
	// 追加ミニゲーム ミクロジ
	public bool HasMikuLogiStage
	{
		get
		{
			// Each of the four extra-minigame flags reads true only for a stored 1 and writes 1 or
			// 0.
			return this.data.IS_ADDED_MIKU_LOGI == 1;
		}
		set
		{
			this.data.IS_ADDED_MIKU_LOGI = (byte)(value ? 1 : 0);
		}
	}

	// 追加ミニゲーム ミクジグソー
	public bool HasMikuJigsawStage
	{
		get
		{
			return this.data.IS_ADDED_MIKU_JIGSAW == 1;
		}
		set
		{
			this.data.IS_ADDED_MIKU_JIGSAW = (byte)(value ? 1 : 0);
		}
	}

	// 追加ミニゲーム たまごとり
	public bool HasTamagotoriStage
	{
		get
		{
			return this.data.IS_ADDED_TAMAGOTORI == 1;
		}
		set
		{
			this.data.IS_ADDED_TAMAGOTORI = (byte)(value ? 1 : 0);
		}
	}

	// 追加ミニゲーム ミク星人
	public bool HasMikuHoshiStage
	{
		get
		{
			return this.data.IS_ADDED_MIKU_HOSHI == 1;
		}
		set
		{
			this.data.IS_ADDED_MIKU_HOSHI = (byte)(value ? 1 : 0);
		}
	}
#endregion

}

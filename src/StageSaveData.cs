/*
 * Tracks per-stage progress as U_STAGE records keyed by stage ID and derives counts, star totals
 * and completion checks from them. _initData builds one empty record for each StageTable row that
 * is not an additional stage. updateStageData merges a play result into the stored record and, on
 * a first clear, re-runs the GameData clear checks. isClearSpPuzzle and hasCharaIllust also grant
 * or reset illustrations in IllustSaveData whenever they evaluate. SuspendSaveData holds
 * in-progress play records keyed by STAGE_ID and writes them to storage each time one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ステージの情報を管理するデータ. Dictionaryを継承しています.
/// StageTableに依存しています. データがないなら進行できないため、そういうもんです
/// </summary>
public class StageSaveData : BaseSaveDataDictionary<U_STAGE>
{

	//***** プライベート
	private Dictionary<GameDef.E_STAGE, bool> dicCharaClear; // キャラ完成状態
	/// <summary>
	/// Once a key is added here it is not removed anywhere in this class, so later isClearSpPuzzle
	/// calls for that key return true without recounting or touching illustrations.
	/// </summary>
	private List<string> cacheClearSpStageList; // キャッシュしたSPステージのクリア情報
	//======================================
	// パブリック
	//======================================
	// 初期化
	protected override void _initData()
	{

		// StageTableを取得して、データの初期化を行う
		foreach (var stage in GameData.Instance.StageTable.getTableData())
		{

			// Stage_IDを取得
			string stageId = stage.Value["StageID"].ToString();
			// 追加ステージは保存データを作る必要性がないので、追加ステージならスルー
			if (GameData.Instance.SpStageTable.isAdditionalStage(stageId.Split('_')[0]))
			{
				// Only the part of the ID before the first '_' is checked; for "Q0_001" that is
				// "Q0".
				continue;
			}

			// データを保存する構造体のインスタンスを作る
			U_STAGE data = new U_STAGE();
			// Only STAGE_ID is set and the other fields keep their defaults. Dictionary.Add throws
			// if two table rows share a StageID.
			data.STAGE_ID = stageId;
			
			// Dictionaryにdataを格納する
			dicData.Add(data.STAGE_ID, data);
		}
	}

	// コンストラクタ
	public StageSaveData(string keyName) : base(keyName)
	{
		// dicCharaClear starts empty and is filled by _checkCharaIllust the first time
		// hasCharaIllust is called.
		this.dicCharaClear = new Dictionary<GameDef.E_STAGE, bool>();
		this.cacheClearSpStageList = new List<string>();
	}

	// 引数がTrueなら追加ステージを含めた総数、Falseなら追加ステージを含めない通常ステージの数
	public int getTotalStageCount(bool isIncludeAdditionalStage = false)
	{
		if (isIncludeAdditionalStage)
		{
			// Both branches return one less than the number of matching records.
			return this.dicData.Count - 1;
		}
		else
		{
			// Counts only records whose ID prefix before the first '_' is not an additional stage.
			return this.dicData.Where(x => !GameData.Instance.SpStageTable.isAdditionalStage(x.Value.STAGE_ID.Split('_')[0])).Count() - 1;
		}
	}

	// ステージのデータを取得する
	public U_STAGE getStageData(string stageId)
	{
		if (!this.dicData.ContainsKey(stageId))
		{
			// Callers such as updateStageData use the result without a null check, so the ID they
			// pass must exist.
			return null;
		}
		return this.dicData[stageId];
	}
	
	//指定した文字列を含むものをステージデータをすべて取得
	public IReadOnlyDictionary<string, U_STAGE> getStageDataPerKey(string key)
	{
		if (key == "SP")
		{
			// "SP" matches any key that contains it anywhere, whatever the prefix length.
			return this.dicData.Where(x => x.Key.Contains(key)).ToDictionary(x => x.Key, x => x.Value);
		}
		else
		{
			// A key must contain key and also have a prefix before its first '_' of the same
			// length. So "Q1" matches "Q1_005" but not "Q10_005", whose prefix has three
			// characters.
			return this.dicData.Where(x => x.Key.Contains(key)).Where(x => x.Key.Split('_')[0].Length == key.Length).ToDictionary(x => x.Key, x => x.Value);
		}
	}
	
	// 指定したステージのデータを更新する
	public void updateStageData(U_STAGE stageData)
	{
		// 更新するステージのID
		string stageId = stageData.STAGE_ID;
		// ステージのクリア状態によって更新を変化させる

		// クリア未の場合はそのまま反映
		if (this.getStageData(stageId).IS_CLEAR == 0)
		{
			// On a stage not yet cleared, the incoming record replaces the stored one whole before
			// the three GameData checks run, so they see the new state.
			this.dicData[stageId] = stageData;
			GameData.Instance.checkAllClear();
			GameData.Instance.checkSpAllClear();
			GameData.Instance.checkCharaClear();
		}
		// クリア後はスコアの記録を再利用する
		else
		{
			// すでに登録されているデータを取得
			U_STAGE preStageData = this.dicData[stageId];
			
			// クリア状態のみ、初回クリアした時に True に
			this.dicData[stageId].IS_CLEAR = 1;
			
			// 各項目について、今回のプレイデータが ON ならば保存、OFFならば gamedataデータから取得して保存する
			this.dicData[stageId].NO_HINT = stageData.NO_HINT == 1 ? (byte)1 : preStageData.NO_HINT;
			// preStageData is the same stored object, so each flag can only go from 0 to 1 here; a
			// run that scores 0 keeps an earlier 1. This branch does not re-run the GameData clear
			// checks.
			this.dicData[stageId].MISSION_MISS = stageData.MISSION_MISS == 1 ? (byte)1 : preStageData.MISSION_MISS;
			// Keeps the lower time; a stored 120 and a new 95 store 95.
			this.dicData[stageId].BEST_TIME = Mathf.Min(preStageData.BEST_TIME, stageData.BEST_TIME);
		}

	}

	// プレイしたステージ数を取得する
	public int getClearCount(bool isIncludeAdditionalStage = false)
	{
		if (isIncludeAdditionalStage)
		{
			return this.dicData.Where(x => x.Value.IS_CLEAR == 1).Count();
		}
		else
		{
			return this.dicData.Where(x => !GameData.Instance.SpStageTable.isAdditionalStage(x.Value.STAGE_ID.Split('_')[0])).Where(x => x.Value.IS_CLEAR == 1).Count();
		}
	}
	
	// 指定したキャラ解禁が終わっているかチェック
	public bool isCharaClear(GameDef.E_STAGE stageType)
	{
		// The count must be exactly 60 cleared records under this stage's key.
		return (getCharaStageClearCount(stageType) == 60);
	}
	
	// 指定したキャラの解放状況:どれだけステージをクリアしているか
	public int getCharaStageClearCount(GameDef.E_STAGE stageType)
	{
		string keyStage = stageType.convertStageLvKey();
		
		IReadOnlyDictionary<string, U_STAGE> data = getStageDataPerKey(keyStage);
		// Uses the prefix-length matching of getStageDataPerKey.
		int clearCount = data.Where(x => x.Value.IS_CLEAR == 1).Count();
		return clearCount;
	}

	// 到達したスコアのレベルを算出
	public int getSumStar()
	{
		int missCount =this.dicData.Where(x => x.Value.MISSION_MISS == 1).Count();
		int hintCount = this.dicData.Where(x => x.Value.NO_HINT == 1).Count();
		int clearCount = this.dicData.Where(x => x.Value.IS_CLEAR == 1).Count();
		
		// Each record adds up to three stars, one each for IS_CLEAR, NO_HINT and MISSION_MISS
		// equal to 1. The whole dictionary counts, including SP records.
		int starNum = missCount + hintCount + clearCount;
		return starNum;
	}
	
	// 到達したスコアレベルを算出(キャラ別)
	public int getSumStarByLv(GameDef.E_CHARA charaType)
	{
		string keyLv = charaType.convertStageLvKey();
		IReadOnlyDictionary<string, U_STAGE> data = getStageDataPerKey(keyLv);

		int missCount = data.Where(x => x.Value.MISSION_MISS == 1).Count();
		int hintCount = data.Where(x => x.Value.NO_HINT == 1).Count();
		int clearCount = data.Where(x => x.Value.IS_CLEAR == 1).Count();
		
		int starNum = missCount + hintCount + clearCount;
		return starNum;
	}

	// star_num算出用(ステージ種類別)
	public int getSumStarByLv(GameDef.E_STAGE stageType)
	{
		string keyLv = stageType.convertStageLvKey();
		IReadOnlyDictionary<string, U_STAGE> data = getStageDataPerKey(keyLv);

		int missCount = data.Where(x => x.Value.MISSION_MISS == 1).Count();
		int hintCount = data.Where(x => x.Value.NO_HINT == 1).Count();
		int clearCount = data.Where(x => x.Value.IS_CLEAR == 1).Count();

		int starNum = missCount + hintCount + clearCount;
		return starNum;
	}

	// star_num算出用(通常ステージのみ)
	public int getSumStarByNormalStage()
	{
		// Only records matched by the six E_CHARA keys count, so SP records are left out here.
		int starNum = getSumStarByLv(GameDef.E_CHARA.MIKU)
			+ getSumStarByLv(GameDef.E_CHARA.RIN)
			+ getSumStarByLv(GameDef.E_CHARA.LEN)
			+ getSumStarByLv(GameDef.E_CHARA.LUKA)
			+ getSumStarByLv(GameDef.E_CHARA.MEIKO)
			+ getSumStarByLv(GameDef.E_CHARA.KAITO);
		return starNum;
	}

	// 特定のSPパズルを完成させているか
	public bool isClearSpPuzzle(string keyLv)
	{
		// キャッシュしているなら、クリア済みにして終了
		if (this.cacheClearSpStageList.Contains(keyLv)) {
			// A cache hit returns before any illustration update.
			return true;
		}

		// クリアしたかを判定
		bool isClear = this.getStageDataPerKey(keyLv).Where(x => x.Value.IS_CLEAR == 1).Count() >= 25; 
		if (isClear) {
			// キャッシュに追加
			this.cacheClearSpStageList.Add(keyLv);
			// Spの挿絵を取得したことにする
			string keyIllust = $"Illust_{keyLv}";
			GameData.Instance.IllustSaveData.setIsGet(keyIllust);
		}
		else {
			// クリア出来てないなら、解除しておく
			string keyIllust = $"Illust_{keyLv}";
			// Below the threshold the illustration is reset, so each uncached call either grants
			// or revokes it.
			GameData.Instance.IllustSaveData.resetIllust(keyIllust);
		}

		// Sp オールクリア出来てたら、Sp皆勤賞の挿絵をゲットにしておく
		if (this.isSpAllClear() == true) {
			// Granted on every uncached call while isSpAllClear() holds, and never revoked here.
			string key = $"Illust_Title_2";
			GameData.Instance.IllustSaveData.setIsGet(key);
		}
		// オールクリア出来てるかチェックをしておく
		GameData.Instance.IllustSaveData.checkAllClear();
		return isClear;
	}

	// SPパズル未踏の場合、今回踏破したのが挿絵取得条件で最後のピースだったかどうか
	public bool isCompletedSpIllustThisTime(string keyLv, string stageId)
	{
		// すでに完成済みなら対象外
		if (isClearSpPuzzle(keyLv))
		{
			// isClearSpPuzzle runs first and may grant or reset illustrations as a side effect.
			return false;
		}

		IEnumerable<KeyValuePair<string, U_STAGE>> keyValues = getStageDataPerKey(keyLv).Where(x => x.Value.IS_CLEAR == 0);
		if (keyValues.Count() == 1)
		{
			// True only when exactly one matching record is still uncleared and it is stageId;
			// with two uncleared left, or none, the result is false.
			return keyValues.First().Value.STAGE_ID == stageId;
		}
		else
		{
			return false;
		}
	}

	// キャラの住宅レベルを算出
	public int getHouseLv(GameDef.E_CHARA charaType)
	{
		string keyLv = charaType.convertStageLvKey();
		int starNum = getStageDataPerKey(keyLv).Where(x => x.Value.IS_CLEAR == 1).Count();
		// Whole levels per 15 cleared stages: 44 gives 2 and 45 gives 3.
		int lv = starNum / 15;
		return lv;
	}

	// キャラの挿絵を取得しているか
	public bool hasCharaIllust(GameDef.E_STAGE stage)
	{
		// ロード時の更新
		this._checkCharaIllust();
		// Only stages covered by the loop in _checkCharaIllust have entries, so any other stage
		// throws KeyNotFoundException.
		return this.dicCharaClear[stage];
	}
	//--------------------------------
	// プライベート
	//--------------------------------
	// クリア状態の更新(ロード時の更新)
	private void _checkCharaIllust()
	{
		// Stages run from MIKU's value up to 6. A stage already marked true is skipped, so its
		// illustration is never reset by later calls.
		for (GameDef.E_STAGE stage = GameDef.E_STAGE.MIKU; (int)stage < 7; stage++)
		{
			// クリア状態がチェックされていない時
			if (!this.dicCharaClear.ContainsKey(stage) || this.dicCharaClear[stage] == false)
			{
				// ステージ習得数で判定
				bool preCondition = this.isCharaClear(stage);

				// ステージ解放条件を満たしていたら挿絵を取得
				if (preCondition == true)
				{
					string key = $"CharaIllust_{(int)stage}";
					GameData.Instance.IllustSaveData.setIsGet(key);
				}
				// 満たしていなかった場合、挿絵はリセットしておく(ゲーム開始時にはすべてリセットしつつ、満たしていなければ封じる仕組み))
				else
				{
					string key = $"CharaIllust_{(int)stage}";
					// A stage still short of 60 clears has its illustration reset and is checked
					// again on the next call.
					GameData.Instance.IllustSaveData.resetIllust(key);
				}
				
				// 辞書追加処理
				if (this.dicCharaClear.ContainsKey(stage))
				{
                    this.dicCharaClear[stage] = preCondition;
				}
				else
				{
					this.dicCharaClear.Add(stage, preCondition);
				}
                // Runs once for each stage rechecked in this loop.
                GameData.Instance.IllustSaveData.checkAllClear();
			}
		}
	}
	
	// ステージを全クリアしているか
	public bool isClearNormal(GameDef.E_CHARA chara)
	{
		// Uses a plain Contains match, not the prefix-length rule of getStageDataPerKey, so longer
		// prefixes that contain the key count too. It is also true when nothing matches.
		return this.dicData.Where(x => x.Key.Contains(chara.convertStageLvKey()) && x.Value.IS_CLEAR == 0).Count() == 0;
	}
	
	public bool isClearSp(GameDef.E_CHARA chara)
	{
		var keys = GameData.Instance.SpStageTable.getStageIdByChara(chara);
		foreach (var k in keys)
		{
			IReadOnlyDictionary<string, U_STAGE> unloadedSpStage = getStageDataPerKey(k);
			// A key passes when all its matching records are cleared, including when none match.
			// The first key with an uncleared record returns false.
			if (unloadedSpStage.Count != unloadedSpStage.Where(x => x.Value.IS_CLEAR == 1).Count())
			{
				return false;
			}
		}

		return true;
	}

	public bool isClearAll()
    {
		// Every record except "Q0_001" must be cleared.
		return this.dicData.Where(x => x.Value.STAGE_ID != "Q0_001").Where(x => x.Value.IS_CLEAR == 0).Count() == 0;
    }

	// SP皆勤賞になってんのか調べる引数がTrueなら追加ステージを含める、想定していた使われ方はFalse推奨
	public bool isSpAllClear(bool isIncludeAdditionalStage = false)
	{
		// Uses the "SP" rule of getStageDataPerKey, which matches "SP" anywhere in the key.
		IReadOnlyDictionary<string, U_STAGE> spStages = getStageDataPerKey("SP");
		if (isIncludeAdditionalStage)
		{ 
			// 未クリアのステージが0なら皆勤賞
			return spStages.Where(x => x.Value.IS_CLEAR == 0).Count() == 0;
		}
		else
		{ 
			// 追加ステージを除いて、未クリアのステージが0なら皆勤賞
			return spStages.Where(x => !GameData.Instance.SpStageTable.isAdditionalStage(x.Value.STAGE_ID.Split('_')[0])).Where(x => x.Value.IS_CLEAR == 0).Count() == 0;
		}
	}
}


/// <summary>
/// プレイ中のステージの途中経過を保存するDictionaryデータ. Dictionaryを継承しています
/// プレイ中のステージの情報を保持するためなので
/// ステージIDだけ参照しているのはそのため
/// </summary>

public class SuspendSaveData : BaseSaveDataDictionary<U_SUSPEND>
{
	/// <summary>
	/// Starts empty; records exist only for stages passed to setSuspendData.
	/// </summary>
	protected override void _initData()
	{}

	public SuspendSaveData(string key) : base(key)
	{}
	
	// データを更新する
	public void setSuspendData(U_SUSPEND data)
	{
		string stageId = data.STAGE_ID;
		if (!this.dicData.ContainsKey(stageId))
		{
			this.dicData.Add(stageId, data);
		}
		else
		{
			// Replaces an existing entry for the same stage rather than merging with it.
			this.dicData[stageId] = data;
		}
        // Each set writes U_SUSPEND to storage at once.
        GameData.Instance.saveData(GameData.E_DATA.U_SUSPEND);
	}
	
	// データを取得する
	public U_SUSPEND getSuspendData(string stageId)
	{
		if (!this.dicData.ContainsKey(stageId))
		{
			return null;
		}

		return this.dicData[stageId];
	}

	// プレイ中のステージのデータを削除する
	public bool deleteSuspendData(string stageId)
	{
		if (!this.dicData.ContainsKey(stageId))
		{
			return false;
		}

		// Unlike setSuspendData, removal does not call saveData here.
		this.dicData.Remove(stageId);
		
		return true;
	}
}

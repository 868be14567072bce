/*
 * Fills the Data page of the play-data screen with counts for music, illustrations, costumes and
 * furniture, plus the total play time. Start sets every text once and sets the phase to SETUP.
 * Update then steps through ACT_IN, DRAW, ACT_OUT and HIDE, doing nothing while any window is
 * shown. In DRAW the play time is refreshed every frame, and release frees the character image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// プレイデータ画面 - Dataページ
/// </summary>
public class PlayData_Data : GS_PageBase
{
	[SerializeField] private PS_CharaImage charaImage;

	[SerializeField]
	private PS_PuzzlePlayData[] stageData;

	[SerializeField]
	private TextMeshProUGUI txtMusic;

	[SerializeField]
	private TextMeshProUGUI txtIllust;

	[SerializeField]
	private TextMeshProUGUI txtCostume;

	[SerializeField]
	private TextMeshProUGUI txtFurniture;

	[SerializeField]
	private TextMeshProUGUI txtPlayTime;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		// Moves this page first among its siblings, so it is drawn behind them.
		this.transform.SetAsFirstSibling();

		for (int i = 0; i < this.stageData.Length; i++)
		{
			stageData[i].init();
		}

		this._setMusicData();

		this._setIllustData();

		this._setCostumeData();

		this._setFurnitureData();

		this._setPlayTimeData();

		this.charaImage.init();

		// SETUP is set only after every text is filled, so Update's transitions start on a
		// complete page.
		this.ePhase = GS_PageBase.E_PHASE.SETUP;
	}

	/// <summary>
	/// Nothing here sets ACT_OUT; once in it, one frame runs the exit animation and HIDE waits for
	/// the parts to finish before reaching NONE.
	/// </summary>
	private void Update()
	{
		// 各ウィンドウ表示中は処理しない
		if (Singleton<GS_WindowMng>.Instance.isDrawWindow())
		{
			return;
		}

		switch(this.ePhase)
		{
			case E_PHASE.SETUP:
				{
					this.ePhase = E_PHASE.ACT_IN;
				}
				break;

			case E_PHASE.ACT_IN:
				{
					this.updateActIn();
					// Character setup happens in the same frame as the entry animation, right
					// before DRAW begins.
					this.charaImage.setupChara();

					this.ePhase = E_PHASE.DRAW;
				}
				break;

			case E_PHASE.DRAW:
				{
					this._updateDraw();
				}
				break;
			
			case E_PHASE.ACT_OUT:
				{
					this.updateActOut();
					this.ePhase = E_PHASE.HIDE;
				}
				break;

			case E_PHASE.HIDE:
				{
					// アニメーション終了後にフェーズ移行
					if(this.isPartsAnimComplete())
					{
						this.ePhase = E_PHASE.NONE;
					}
				}
				break;
		}
	}


	private void _updateDraw()
	{
		this.charaImage.update();

		// Play time keeps rising, so it is re-formatted every frame, unlike the other counts.
		this._setPlayTimeData();
	}


	/// <summary>楽曲数データの設定</summary>
	private void _setMusicData()
	{
		int maxMusicCount = Singleton<GameData>.Instance.MusicSaveData.MaxMusicLv;

		int musicLv = Singleton<GameData>.Instance.MusicSaveData.MusicLv;

		// Shows MusicLv over MaxMusicLv, for example "4/12".
		string text = string.Format("{0}/{1}", musicLv, maxMusicCount);
		txtMusic.SetText(text);
	}

	/// <summary>イラストデータの設定</summary>
	private void _setIllustData()
	{
		// 開放済みのアルバムを対象に最大数を取得する
		int maxIllust = Singleton<GameData>.Instance.IllustSaveData.getMaxIllustCount(isOpenSel: true);
		int hasIllust = Singleton<GameData>.Instance.IllustSaveData.getHasIllustCount(isOpenSel: true);

		string text = string.Format("{0}/{1}", hasIllust, maxIllust);

		txtIllust.SetText(text);
	}

	/// <summary>ファッションデータの設定</summary>
	private void _setCostumeData()
	{
		IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> tableData = Singleton<GameData>.Instance.CostumeTable.getTableData();
		// 白服＋黒服をSaveDataの制限数として加算
		int costumeHaving = 2; // 白服＋黒服
		// Adds 12 costumes that aren't in the table to both totals: with 30 rows and 5 owned, the
		// text is "17/42".
		int hasKeyNotShow = 6 * costumeHaving; // 現状は(2 * 6)

		// 衣装の最大数
		int maxCostume = ((IReadOnlyCollection<KeyValuePair<string, IReadOnlyDictionary<string, object>>>)tableData).Count + hasKeyNotShow;

		// 現在所有している衣装数
		int hasCostume = hasKeyNotShow;
		foreach (var table in tableData)
		{
			// Each row's CosID is checked against the save data, and only owned ones raise the
			// count.
			string cosId = (string)table.Value["CosID"];
			if (Singleton<GameData>.Instance.CostumeData.hasCostume(cosId))
			{
				// 所有していたらカウント
				++hasCostume;
			}
		}


		string text = string.Format("{0}/{1}", hasCostume, maxCostume);

		txtCostume.SetText(text);
	}

	/// <summary>部屋グッズのデータ設定</summary>
	private void _setFurnitureData()
	{
		// 所有数表示
		int maxFurniture = Singleton<GameData>.Instance.FurnitureData.getMaxFurniture();

		// The owned count is the size of the collection getHasObject returns.
		int hasFurniture = Singleton<GameData>.Instance.FurnitureData.getHasObject().Count;

		string text = string.Format("{0}/{1}", hasFurniture, maxFurniture);
		
		txtFurniture.SetText(text);
	}

	/// <summary>プレイ時間の設定</summary>
	private void _setPlayTimeData()
	{
		// 計測したプレイ時間データをいい感じの文字にして反映
		string strTime = GS_Utility.formatTime(Singleton<GameData>.Instance.CommonData.getPlayTime());
		this.txtPlayTime.SetText(strTime);
	}

	public void release()
	{
		this.charaImage.release();
	}
}

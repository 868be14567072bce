/*
 * Drives one stage button on the SP stage select screen. init stores the atlas name and stage id,
 * then sets the button's state from save data and toggles the clear, not-clear, suspend and
 * loading objects to match. setSprite, run later as a coroutine, fills in the cleared image only
 * for CLEAR buttons. onButton records the selection and switches to the puzzle scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
/// <summary>
/// SP用ステージ選択のボタン
/// </summary>
public class PS_BtnStageSp : MonoBehaviour
{
    public enum E_STATE
    {
        NONE,
        SUSPEND,
        CLEAR,
	}

    /// <summary>
    /// ステージ状態
    /// </summary>
    public E_STATE State
    {
        get;
        private set;
    }


    /// <summary>
    /// ステージID
    /// </summary>
    public string StageId
    {
        get;
        private set;
    }

    [SerializeField]
    private GameObject goClear;
    [SerializeField]
    private GameObject goNotClear;
    [SerializeField]
    private GameObject goSuspend;
    [SerializeField]
    private GameObject goLoading;
    [SerializeField]
    private Image imgClear;

    private string atlasName;
    private string spName;

    /// <summary>
    /// ステートチェック
    /// </summary>
    private void _checkState()
    {
        // State is reset first so a repeated init never keeps the previous stage's state.
        State = E_STATE.NONE;

        U_SUSPEND tmpSuspendData = Singleton<GameData>.Instance.SuspendData.getSuspendData(StageId);
        U_STAGE tmpStageData = Singleton<GameData>.Instance.StageData.getStageData(StageId);
        // Suspend data wins even when the stage is also cleared.
        if (null != tmpSuspendData)
        {
			State = E_STATE.SUSPEND;
            goClear.SetActive(false);
            goNotClear.SetActive(false);
		}
        else if (null != tmpStageData && 1 == tmpStageData.IS_CLEAR)
		{
			State = E_STATE.CLEAR;
			// The sprite name inside the atlas is the stage id with an "I_" prefix, e.g. "A_001"
			// becomes "I_A_001".
			spName = "I_" + StageId;
			goNotClear.SetActive(false);
            goSuspend.SetActive(false);
            // The loading object stays visible until setSprite assigns the image.
            goLoading.SetActive(true);
        }
        else
        {
            State = E_STATE.NONE;
			goClear.SetActive(false);
			goSuspend.SetActive(false);
		}
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void init(string atlasName, string stageId)
    {
        this.atlasName = atlasName;
        StageId        = stageId;
        _checkState();
    }


    /// <summary>
    /// スプライト設定
    /// </summary>
    public IEnumerator setSprite()
    {
        if (State == E_STATE.CLEAR)
        {
			// A result that is not a SpriteAtlas becomes null through the as cast.
			SpriteAtlas tmpSpriteAtlas =
				SingletonMono<GS_AddressablesMng>.Instance.getData(atlasName) as SpriteAtlas;
			imgClear.sprite = GX_Sprite.getSprite(tmpSpriteAtlas, spName);
			goLoading.SetActive(false);
		}
        // Nothing is yielded before this point, so the whole method runs on the coroutine's first
        // step.
        yield break;
    }


    /// <summary>
    /// ボタンが押された時点で実行
    /// </summary>
    public void onButton()
    {
        StageSelectSp tmpScene = Singleton<GS_SceneMng>.Instance.getCurrentScene<StageSelectSp>();
        
        // Saves the current tab and this stage id before the scene change.
        Singleton<GameData>.Instance.CommonData.setLastPlaySpData(tmpScene.CurrentTab, StageId);
        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.NONE);
        GameInput.forceCursorFilter(true);
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
        tmpScene.changeScene(Conf_Game.E_SCENE.PUZZLE);
    }
}

/*
 * Holds one page of SP stage buttons and the page's current selection. init gives each button the
 * id "{id}_{n:000}" and selects the last played stage if it is on this page. Keyboard navigation
 * in update, pointer enter and pointer up change btnSelect and report the stage id and page number
 * through onChangeSelect. Button images load lazily: showPage enqueues setSprite on the scene
 * once, loadState moves from NOT_LOADED through LOADING to LOADED, and setSprite ends by calling
 * dequeueSetIconCoroutine so the scene's queue advances.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ステージ選択のスプライトの各ページ
/// </summary>
public class PS_StagePageSp : MonoBehaviour
{
    [SerializeField]
    private List<PS_BtnStageSp> buttons;

    private StageSelectSp scene;
    private Button btnSelect;
    private Action<string, int> onChangeSelect;
    private Button pointerEnter;
    private E_LOAD_STATE loadState;

    public enum E_LOAD_STATE
    {
        NOT_LOADED = 0,
        LOADING,
        LOADED,
    }


    private int page;


    private void Update()
    {
        // Re-selecting every frame keeps the UI selection on btnSelect, except while a window is
        // open or the scene is in its play phase.
        if (!btnSelect || Singleton<GS_WindowMng>.Instance.isDrawWindow() || scene.IsPlayPhase) {
            return;
        }

        btnSelect.Select();
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public void init(StageSelectSp scene, string id, int page, Action<string, int> changeSelect)
    {
		onChangeSelect = changeSelect;
        this.scene = scene;
        this.page = page;
        loadState  = E_LOAD_STATE.NOT_LOADED;

		string tmpAtlasName  = GameDef.getStageIconAtlasName(GameDef.E_STAGE.SP);
        StringBuilder tmpSb = new StringBuilder();
        int tmpMax = buttons.Count;
        for (int i = 0; i < tmpMax; i++)
        {
            // Button i gets the page id plus a three-digit one-based suffix, e.g. id "X" and i 0
            // give "X_001".
            tmpSb.AppendFormat($"{id}_{i + 1:000}");
            buttons[i].init(tmpAtlasName, tmpSb.ToString());
            // Cleared so the next id does not append to this one.
            tmpSb.Clear();
        }

        string _lastPlayId = Singleton<GameData>.Instance.CommonData.getLastPlay();
        // The full last played id is compared here; with no match the first button is selected.
        var select = buttons.Where(x => (x.StageId == _lastPlayId)).FirstOrDefault();
        
        if (null != select)
        {
            btnSelect = select.GetComponent<Button>();
        }
        else
        {
            btnSelect = buttons[0].GetComponent<Button>();
        }
    }


    /// <summary>
    /// 各ボタンのスプライト設定
    /// </summary>
    public IEnumerator setSprite()
    {
        // When already loaded, it still dequeues so the scene's queue moves on.
        if (E_LOAD_STATE.LOADED == loadState)
        {
            scene.dequeueSetIconCoroutine();
            yield break;
        }

        for (int i = 0; i < buttons.Count; i++)
        {
            yield return buttons[i].setSprite();
        }

        loadState = E_LOAD_STATE.LOADED;
		scene.dequeueSetIconCoroutine();
    }
    
    
    /// <summary>
    /// 更新
    /// </summary>
    public void update()
    {
        var kInput = GameInput.getInputType(GS_Input.E_TYPE.NO1);

        // Confirming skips navigation for that frame.
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, kInput))
        {
            if (btnSelect)
            {
                btnSelect.GetComponent<Animator>().SetTrigger("Click");
                btnSelect.onClick?.Invoke();
            }
        }
        else
        {
            Button tmpSelect;
            GameMaster.navigateButtonRepeat(kInput, btnSelect, out tmpSelect);
            // Only an actual change reports the new selection and plays the cursor sound.
            if(tmpSelect != btnSelect)
			{
                btnSelect = tmpSelect;
				string stageId = getSelectStageId();
                onChangeSelect(stageId, page);
				Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
			}
        }
    }


    /// <summary>
    /// ページを開く処理
    /// </summary>
    public void showPage(int btnIdx = -1)
    {
        // -1 keeps the current selection; any other value comes from the previous page's
        // getSelectBtnIdx.
        if (-1 != btnIdx)
        {
            btnSelect = buttons[btnIdx].GetComponent<Button>();
        }

        btnSelect.Select();
		string tmpStageId = getSelectStageId();
		// Reported on every show, even without a change, so the info panel matches this page.
		onChangeSelect(tmpStageId, page);

		// LOADING blocks a second enqueue while the first request is still waiting.
		if (E_LOAD_STATE.NOT_LOADED == loadState)
        {
			loadState = E_LOAD_STATE.LOADING;
			scene.enqueueSetIconCoroutine(setSprite);
        }
    }


    /// <summary>
    /// 選択しているボタンのステージIDを取得
    /// </summary>
    public string getSelectStageId()
    {
        return btnSelect.GetComponent<PS_BtnStageSp>().StageId;
    }


    /// <summary>
    /// 選択しているボタンのIndex番号を返す
    /// </summary>
    public int getSelectBtnIdx()
    {
        // Returns -1 when btnSelect is not among buttons, which showPage treats as keeping its
        // selection.
        return buttons.IndexOf(btnSelect.GetComponent<PS_BtnStageSp>());
    }


    /// <summary>
    /// 決定
    /// </summary>
    public void decision()
    {
        if (btnSelect)
        {
            btnSelect.onClick?.Invoke();
        }
    }


    /// <summary>
    /// ポインターが上に
    /// </summary>
    public void onEnter(GameObject go, PointerEventData eventData)
    {
        // Remembered before the early returns so onPointerUp can use it.
        pointerEnter = go.GetComponent<Button>();

        // While a press is already tracked, the pending click is cancelled and the selection
        // change waits for onPointerUp.
        if (null != eventData.pointerClick)
        {
            eventData.eligibleForClick = false;
            return;
        }

		if (getSelectStageId() == go.GetComponent<PS_BtnStageSp>().StageId)
        {
			return;
		}
		btnSelect = go.GetComponent<Button>();
		string stageId = getSelectStageId();
		onChangeSelect(stageId, page);
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
	}


    /// <summary>
    /// ポインターが外に
    /// </summary>
    public void onExit(GameObject go, PointerEventData eventData)
    {
        pointerEnter = null;
    }


    /// <summary>
    /// ポインターが上で離された
    /// </summary>
    public void onPointerUp(GameObject go, PointerEventData eventData)
    {
        if (null == pointerEnter)
        {
            return;
        }

        // A release on the same object as pointerEnter changes nothing; otherwise the hovered
        // button becomes selected without a click.
        if (go == pointerEnter.gameObject)
        {
            return;
        }

        btnSelect = pointerEnter;
        string tmpStageId = getSelectStageId();
        onChangeSelect(tmpStageId, page);
		Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
	}
}

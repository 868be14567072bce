/*
 * Credit page of the Settings scene. While the scene is in its play phase and no window is shown,
 * it steps through the shared page phases: SETUP through ACT_IN into DRAW, and ACT_OUT through
 * HIDE to NONE.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 設定画面 / クレジット
/// </summary>
public class Settings_Credit : GS_PageBase
{
    // シーン
    private Settings scene;

    /// <summary>
    /// 起動処理
    /// </summary>
    protected override void Awake() 
	{
        base.Awake();
	}

    /// <summary>
    /// 開始処理
    /// </summary>
    protected override void Start() 
	{
        base.Start();
        // scene must be set before Update runs, since Update reads scene.IsPlayPhase first.
        scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();

        ePhase = E_PHASE.SETUP;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        if(!scene.IsPlayPhase) {
            return;
        }

        // ウィンドウを表示しているとき
        if(Singleton<GS_WindowMng>.Instance.isDrawWindow()) {
            return;
        }

        // DRAW has no case here, so once reached the page does nothing per frame until ePhase
        // becomes ACT_OUT.
        switch(ePhase) {
            case E_PHASE.SETUP:
                ePhase = E_PHASE.ACT_IN;
                break;

            case E_PHASE.ACT_IN:
                updateActIn();
                ePhase = E_PHASE.DRAW;
                break;

            case E_PHASE.ACT_OUT:
                updateActOut();
                ePhase = E_PHASE.HIDE;
                break;

            case E_PHASE.HIDE:
                if(isPartsAnimComplete()) {
                    ePhase = E_PHASE.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// ボタン
    /// </summary>
    /// <param name="btnType">ボタン種別</param>
    public void onBtn(int btnType)
    {
    }

    /// <summary>
    /// エスケープ押下
    /// </summary>
    public override void onClickEscape()
    {
    }

	/// <summary>
	/// ボタンをクリックした
	/// </summary>
	/// <param name="go">クリックされたオブジェクト</param>
	public void onClick(GameObject go)
	{
		if (!isPartsAnimComplete()) {
			return;
		}
	}

}

/*
 * Result window that lists the treasures won in a puzzle. Start reads the furniture ids from the
 * PS_ResultReward on the "Puzzle_Result" object. It picks a grid layout that matches how many
 * there are and creates one TreasureItem prefab for each id. Each window update, once the draw act
 * is in PLAY state, the window keeps selectBtn focused and lets A or cancel press it. Closing goes
 * through the callback handed in if there is one, and otherwise through GS_WindowMng with nPrevId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Win_CheckTreasure : GS_WindowBase {
    /// <summary>
    /// Element i is the layout used when exactly i treasures were won. For example, 2 hits uses
    /// element 2. A count past the last index leaves the grid's own settings unchanged.
    /// </summary>
    [Header( "宝箱の最大ドロップ数分設定する" )]
    [SerializeField] private TreasureLayout[] treasureLayoutSettings = default;
    [SerializeField] private Button selectBtn = default;
    [SerializeField] private Transform itemParent = default;
    [SerializeField] private GridLayoutGroup gridLayout = default;

    private PS_ResultReward reward;
    private bool isCompDraw = false;

    /// <summary>
    /// Holds the values copied straight into gridLayout's cellSize, spacing and constraintCount.
    /// </summary>
    [System.Serializable]
    private class TreasureLayout {
        public Vector2 cellSize;
        public Vector2 spacing;
        public int constraintCount;
    }

    // Start is called before the first frame update
    void Start() {
        isCompDraw = false;
        // Registers this window's callbacks for the end of the show and hide acts.
        GetComponent<CP_DrawStyle>().setEvent(
            this.onDisplayCompolete,
            this.onHideComplete
            );

        // GameObject.Find only returns active objects, so the result object must exist and be
        // active before this window starts.
        reward = GameObject.Find("Puzzle_Result").GetComponent<PS_ResultReward>();

        // The "as" cast gives null if the stored asset is not a GameObject.
        GameObject prefabTreasureItem = SingletonMono<GS_AddressablesMng>.Instance.getData("TreasureItem") as GameObject;

        int treasureCount = reward.HitFurnitures.Count;
        // Looks for the element whose index equals the hit count and stops at the first match.
        for (int i = 0; i < this.treasureLayoutSettings.Length; i++) {
            if (treasureCount == i) {
                gridLayout.cellSize = treasureLayoutSettings[i].cellSize;
                gridLayout.spacing = treasureLayoutSettings[i].spacing;
                gridLayout.constraintCount = treasureLayoutSettings[i].constraintCount;
                break;
            }
        }

        foreach (string furnitureId in reward.HitFurnitures) {
            PS_TreasureItem newTreasureItem = Instantiate(prefabTreasureItem).GetComponent<PS_TreasureItem>();
            // Passing false keeps local values, so the GridLayoutGroup places the item instead of
            // its world position.
            newTreasureItem.transform.SetParent(itemParent, false);
            newTreasureItem.initFurniture (furnitureId);
        }

    }

    // 表示処理が終わる瞬間に呼ばれる
    void onDisplayCompolete() {
    }

    // 消える処理が終わる瞬間に呼ばれる
    void onHideComplete() {
    }

    // ウィンドウオープン・複数開いた場合の更新時に呼ばれる
    public override void setParam( Dictionary<string, string> dicParam ) {
        // A null dictionary leaves the current escape setting as it is.
        if (null == dicParam) { return; }

        // Only the value "1" turns escape on, and any other value turns it off. If the key is
        // missing, nothing changes.
        if ( dicParam.ContainsKey( GS_WindowMng.KEY_ENABLE_ESCAPE ) ) {
            if ( dicParam[ GS_WindowMng.KEY_ENABLE_ESCAPE ] == "1" ) {
                bEnableEscape = true;
            }
            else {
                bEnableEscape = false;
            }
        }
    }

    // Escape処理
    public override void onClickEscape() {
        if ( bEnableEscape == false ) { return; }
        //アクト中処理を弾く
        if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState()
            && CP_DrawStyle.E_ACT_TYPE.IN != GetComponent<CP_DrawStyle>().getActType() ) {
            return;
        }
        // Passes the id of the window below this one, so the window stack returns to it.
        Singleton<GS_WindowMng>.Instance.closeWindow( nPrevId );
    }

    public void onClick( int nBtn ) {
        //アクト中処理を弾く
        if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) {
            return;
        }
        // SE再生
        Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter" );
        // 渡された追加処理があったら実行
        if ( onCenterClick != null ) {
            // The button number is handed to whoever opened the window.
            onCenterClick( this.gameObject, nBtn );
        }
    }

    public void onClose() {
        //アクト中処理を弾く
        if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) {
            return;
        }
        // バツボタンは渡された追加処理を優先する
        if ( onCloseClick != null ) {
            // When a close callback is set, it replaces the default close completely.
            onCloseClick( this.gameObject, 0 );
            return;
        }
        // スタックの最新に渡すために自分の手前のIDを渡して閉じるを実行
        Singleton<GS_WindowMng>.Instance.closeWindow( nPrevId );
    }

    // ウィンドウごとの基礎更新処理
    public override void update() {
        //アクト中処理を弾く
        if ( CP_DrawStyle.E_ACT_STATE.PLAY != GetComponent<CP_DrawStyle>().getState() ) {
            return;
        }

        //アクト中に選択ボタンを設定しなおさないように
        if( !this.isCompDraw ) {
            this.isCompDraw = true;
        }

        // ボタン選択
        selectBtn.Select();

        // 入力処理
        GS_Input.E_TYPE nCtrl = GameInput.getInputType( GS_Input.E_TYPE.NO1 );
        // Confirm on player one's device and the cancel key both press the selected button, so
        // cancel acts like confirm in this window.
        if ( GameInput.getKeyDown( GS_Input.E_KEY.A, nCtrl ) || GameInput.getCancelKey() ) {
            if ( selectBtn != null ) {
                selectBtn.onClick?.Invoke();
            }
        }
    }

    // 描画開始
    public override void drawStart() {
        base.drawStart();
    }

    // 削除開始
    public override void hideStart() {
        CP_DrawStyle.E_ACT_STATE eState = GetComponent<CP_DrawStyle>().getState();

        base.hideStart();
    }
}

using UnityEngine;

/// <summary>
/// キー割り振り設定
/// </summary>
public class PS_ConfigKeyUnit : MonoBehaviour {
    // ユニットに割り振るキー
    [SerializeField]
    public GS_Input.E_KEY Key;

    void Awake() {
        this.setSelect(false);
    }

    /// <summary>
    /// 表示の切り替え
    /// </summary>
    /// <param name="bSelect">true : 選択, false : 非選択</param>
    public void setSelect( bool bSelect ) {
        // Expects sibling objects at Frame/Off and Frame/On under the parent; if they are missing,
        // Find returns null and this throws.
        this.transform.parent.Find( "Frame/Off" ).gameObject.SetActive( !bSelect );
        this.transform.parent.Find( "Frame/On" ).gameObject.SetActive( bSelect );
    }
}

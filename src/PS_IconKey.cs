/*
 * Sets one Image's sprite to the picture for a face key, using four sprites assigned in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キーアイコンパネル
/// </summary>
public class PS_IconKey : MonoBehaviour {
    /// <summary>アイコン画像の設定</summary>
    /// <param name="key">入力用キー</param>
    public void setIcon(GS_Input.E_KEY key)
    {
        // Only A, B, X and Y have an arm; any other key matches nothing and the switch expression
        // throws at runtime.
        this.imgKey.sprite = key switch {
            GS_Input.E_KEY.A => this.keyA,
            GS_Input.E_KEY.B => this.keyB,
            GS_Input.E_KEY.X => this.keyX,
            GS_Input.E_KEY.Y => this.keyY,
        };
    }

    [SerializeField]
    private Image imgKey;

    /// <summary>入力スプライト： A</summary>
    [SerializeField]
    private Sprite keyA;
    /// <summary>入力スプライト： B</summary>
    [SerializeField]
    private Sprite keyB;
    /// <summary>入力スプライト： X</summary>
    [SerializeField]
    private Sprite keyX;
    /// <summary>入力スプライト： Y</summary>
    [SerializeField]
    private Sprite keyY;
}

/*
 * Shows one menu entry's label on a background sprite chosen for the currently selected character.
 * init picks the sprite from charaBg by the character enum's integer value. setMenuText passes the
 * text to a CP_LanguageText component on the label object instead of writing it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 選択メニューのテキスト側制御
/// </summary>
public class PS_SelectMenuText : MonoBehaviour
{
    /// <summary>メニュー背景</summary>
    [SerializeField] Image imgBg = default;
    /// <summary>項目テキスト</summary>
    [SerializeField] TextMeshProUGUI txtMenu = default;

    /// <summary>キャラごとメニュー項目背景</summary>
    [EnumIndex(typeof(GameDef.E_CHARA))]
    [SerializeField] Sprite[] charaBg = default;

    /// <summary>
    /// 背景初期化処理
    /// </summary>
    private void _setBg()
    {
        GameDef.E_CHARA charaNo = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
        imgBg.sprite = charaBg[(int)charaNo];
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void init()
    {
        _setBg();
    }

    /// <summary>
    /// メニュー項目テキスト設定処理
    /// </summary>
    /// <param name="text"></param>
    public void setMenuText(string text)
    {
        // テキスト設定
        txtMenu.GetComponent<CP_LanguageText>().updateText(text);
    }
}

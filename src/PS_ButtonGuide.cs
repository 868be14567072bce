/*
 * Drives the guide panel that names and describes the selected main-menu destination. init skins
 * the title and area backgrounds for the saved character. setText fires the close animation, swaps
 * both labels to localization keys for the chosen scene and sets the notice icon. The other public
 * methods only fire Animator triggers. The notice icon can show only for the music scene, and only
 * when the stage star total covers the next music level's cost.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PS_ButtonGuide : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private TextMeshProUGUI txtSummary;
    [SerializeField] private Image imgTitleBg;
    [SerializeField] private Image imgAreaBg;
    [SerializeField] private Image imgNotice;
    /// <summary>
    /// Both sprite arrays are indexed by the GameDef.E_CHARA value, so their element order must
    /// follow that enum.
    /// </summary>
    [SerializeField, EnumIndex(typeof(GameDef.E_CHARA))] private Sprite[] txtTitleBg;
    [SerializeField, EnumIndex(typeof(GameDef.E_CHARA))] private Sprite[] txtAreaBg;

    /// <summary>
    /// Trigger names are hashed once here so each SetTrigger call passes an int instead of hashing
    /// a string again.
    /// </summary>
    private static readonly int CHANGE_MENU = Animator.StringToHash("ChangeMenu");
    private static readonly int CLOSE = Animator.StringToHash("Close");
    private static readonly int SHOW = Animator.StringToHash("Show");
    private static readonly int HIDE = Animator.StringToHash("Hide");

    /// <summary>
    /// タイトル表記
    /// </summary>
    private string getTitleLabel(Conf_Game.E_SCENE selectBtn)
    {
        // Returns a localization key, not display text; scenes without a case fall through to an
        // empty key, and getSummaryLabel mirrors this mapping.
        switch (selectBtn)
        {
            case Conf_Game.E_SCENE.STAGE_SELECT:
                return "TITLE_STAGE_SELECT";
            case Conf_Game.E_SCENE.CHARA_MENU:
                return "TITLE_CHARA_MENU";
            case Conf_Game.E_SCENE.DATA_MENU:
                return "TITLE_GALLERY";
            case Conf_Game.E_SCENE.STAGE_SELECT_SP:
                return "TITLE_STAGE_SELECT_SP";
            case Conf_Game.E_SCENE.ITEM_MENU:
                return "TITLE_ITEM_MENU";
            case Conf_Game.E_SCENE.MUSIC:
                return "TITLE_MUSIC";
            case Conf_Game.E_SCENE.SETTINGS:
                return "TITLE_SETTINGS";
        }
        return "";
    }

    /// <summary>
    /// 概要表記
    /// </summary>
    private string getSummaryLabel(Conf_Game.E_SCENE selectBtn)
    {
        switch (selectBtn)
        {
            case Conf_Game.E_SCENE.STAGE_SELECT:
                return "SUMMARY_STAGE_SELECT";
            case Conf_Game.E_SCENE.CHARA_MENU:
                return "SUMMARY_CHARA_MENU";
            case Conf_Game.E_SCENE.DATA_MENU:
                return "SUMMARY_GALLERY";
            case Conf_Game.E_SCENE.STAGE_SELECT_SP:
                return "SUMMARY_STAGE_SELECT_SP";
            case Conf_Game.E_SCENE.ITEM_MENU:
                return "SUMMARY_ITEM_MENU";
            case Conf_Game.E_SCENE.MUSIC:
                return "SUMMARY_MUSIC";
            case Conf_Game.E_SCENE.SETTINGS:
                return "SUMMARY_SETTINGS";
        }

        return "";
    }

    /// <summary>
    /// Example: with MusicLv 2 below the maximum, if getCost(2) gave 30 and the star total were 28
    /// the icon stays off, while a total of 30 or more turns it on.
    /// </summary>
    private void _checkMusicNotification()
    {
        // 現在のMusicLv
        int nCurrentMusicLv = Singleton<GameData>.Instance.MusicSaveData.MusicLv;

        // 最大のMusicLv
        int nMaxMusicLv = Singleton<GameData>.Instance.MusicSaveData.MaxMusicLv;

        // 最大評価の場合は表示なし
        if (nCurrentMusicLv == nMaxMusicLv)
        {
            // Returning early at the top level means no cost lookup is made for a level past it.
            imgNotice.enabled = false;
            return;
        }

        // 次のLvに必要なコストを取得
        int nNextLvCost = Config.music.getCost(nCurrentMusicLv);

        // 現在SPステージのクリアスターが次のLvに必要なスター以上か
        bool bIsCanEvaluation = Singleton<GameData>.Instance.StageData.getSumStar() >= nNextLvCost;

        // 表示切替
        imgNotice.enabled = bIsCanEvaluation;
    }

    public void init()
    {
        // The saved character choice is the index into both sprite arrays.
        GameDef.E_CHARA eSelectChara = Singleton<GameData>.Instance.CommonData.getSelectCharacter();
        imgTitleBg.sprite = txtTitleBg[(int)eSelectChara];
        imgAreaBg.sprite = txtAreaBg[(int)eSelectChara];
    }

    public void setText(Conf_Game.E_SCENE selectBtn)
    {
        // The close trigger is set on every selection change, whatever the scene.
        animator.SetTrigger(CLOSE);

        // フォント切り替え
        string stTitle = getTitleLabel(selectBtn);
        string stSummary = getSummaryLabel(selectBtn);
        txtTitle.GetComponent<CP_LanguageText>().updateLabel(stTitle);
        txtSummary.GetComponent<CP_LanguageText>().updateLabel(stSummary);

        // Only the music scene evaluates the notice; every other scene forces it off below, so an
        // icon left on from the music entry is cleared.
        if (selectBtn == Conf_Game.E_SCENE.MUSIC)
        {
            _checkMusicNotification();
            return;
        }

        imgNotice.enabled = false;
    }

    public void playChangeMenu()
    {
        animator.SetTrigger(CHANGE_MENU);
    }

    public void showMenu()
    {
        animator.SetTrigger(SHOW);
    }

    public void hideMenu()
    {
        animator.SetTrigger(HIDE);
    }
}

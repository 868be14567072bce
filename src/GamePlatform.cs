using System.Linq;

public class GamePlatform
{
    public static bool isEnable()
    {
        return SingletonMono<SW_Mng>.Instance.isEnable();
    }

    /// <summary>
    /// デモ判定(コンシューマー用)
    /// </summary>
    /// <returns></returns>
    public static bool isConsumer()
    {
        // The demo flag is always false here.
        return false;
    }

    /// <summary>
    /// SteamDeckかどうか(SteamDeckのStand時は開発環境専用)
    /// </summary>
    /// <returns></returns>
    public static bool isSteamDeck()
    {
        return SingletonMono<SW_Mng>.Instance.isRunSteamDeck();
    }

    /// <summary>
    /// オーバーレイ取得
    /// </summary>
    /// <returns></returns>
    public static bool isOverlay()
    {
        return SingletonMono<SW_Mng>.Instance.IS_OVERLAY;
    }

    /// <summary>
    /// 実績解除
    /// </summary>
    /// <param name="nId"></param>
    public static void unlockAchievement(int nId)
    {
        SingletonMono<SW_Mng>.Instance.unlockAchivement(nId);
    }

    /// <summary>
    /// 実績リセット
    /// </summary>
    public static void resetAchievement(int nId)
    {
        SingletonMono<SW_Mng>.Instance.resetAchivement(nId);
    }

    /// <summary>
    /// ステートストア送信
    /// </summary>
    public static void sendStoreStats()
    {
        SingletonMono<SW_Mng>.Instance.sendStoreStats();
    }

    /// <summary>
    /// Platformの設定に合わせて言語更新
    /// </summary>
    public static Conf_Platform.E_LANGUAGE updateLanguage()
    {
        // MAX marks "not chosen yet". In editor mode the language chosen on Boot applies.
        Conf_Platform.E_LANGUAGE eSupportLang = SingletonMono<SW_Mng>.Instance.bEditorMode ? GameMaster.editerLanguage : Conf_Platform.E_LANGUAGE.MAX;

        // エディタじゃなかったら
        if (eSupportLang == Conf_Platform.E_LANGUAGE.MAX && !SingletonMono<SW_Mng>.Instance.bEditorMode)
        {
            // SteamWorksで言語情報取得し、なければEnglish
            eSupportLang = (Conf_Platform.E_LANGUAGE)System.Enum.Parse(typeof(Conf_Platform.E_LANGUAGE), SingletonMono<SW_Mng>.Instance.getLanguage());
        }

        return setLanguage(eSupportLang);
    }

    /// <summary>
    /// Platformの設定に合わせて言語更新
    /// </summary>
    public static Conf_Platform.E_LANGUAGE setLanguage(Conf_Platform.E_LANGUAGE eLanguage)
    {
        // サポートされる言語ではなかったらEnglish
        if (Config.platform.LanguageSupport.Where(x => x == eLanguage).ToArray().Length <= 0)
        {
            eLanguage = Conf_Platform.E_LANGUAGE.english;
        }

        // 言語更新
        GameMaster.updateLanguage(eLanguage);

        return eLanguage;
    }

    /// <summary>
    /// ユーザー名取得
    /// </summary>
    /// <returns></returns>
    public static string getUserName()
    {
        return SingletonMono<SW_Mng>.Instance.USER_NAME;
    }

    /// <summary>
    /// 他のゲームを起動しているかどうか
    /// </summary>
    public static bool isAnotherGame(Conf_Platform.E_APP_ID eAppID)
    {
        return SingletonMono<SW_Mng>.Instance.isAnotherGame(eAppID);
    }
}

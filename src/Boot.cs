using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering;

/// <summary>
/// 起動(最初のシーン)
/// </summary>

public class Boot : MonoBehaviour
{
    [SerializeField]
    private Conf_Platform.E_LANGUAGE editorLanguage;

    /// <summary>
    /// ゲームメイン
    /// </summary>
    private GameMain gameMain;


    /// <summary>
    /// Log表示
    /// </summary>
    private GameObject goLog;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Stored before anything else runs so the language chosen in the inspector is in place
        // when the game systems initialise in Start.
        GameMaster.editerLanguage = this.editorLanguage;
        // Keeps this object, and the log canvas under it, alive across every scene change made by
        // the main loop.
        DontDestroyOnLoad(this);
        // An error or exception logged anywhere shows on the log object (HandleLog).
        Application.logMessageReceived += HandleLog;
    }

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;

        gameMain = Singleton<GameMain>.Instance;
        gameMain.init(this);

        // Hidden at start and shown again only when an error or exception is logged.
        goLog = transform.Find("Common_Canvas/Log").gameObject;
        goLog.SetActive(false);

        gameMain.changeScene(Config.game.BootScene);
    }

    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    private void Update()
    {
        gameMain.update();
    }

    private void HandleLog(string sCondition, string sStackTrace, LogType type)
    {
        // Only errors and exceptions reach the screen; warnings and plain logs are ignored.
        if (type != LogType.Error && LogType.Exception != type) return;

        if (goLog) {
            goLog.SetActive(true);
            goLog.transform.Find("Text").GetComponent <Text>().text = string.Format("=== {0} ==========\n\n{1}\n\n{2}", type.ToString(), sCondition, sStackTrace);
        }
        // Freezes scaled game time so the state at the moment of the error stays on screen.
        Time.timeScale = 0.0f;
    }
}

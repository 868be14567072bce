using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System;
using System.IO;


//####################################################################################
public class SW_Mng : SingletonMono<SW_Mng>	// SteamWorks Manager
{
	// ユーザーステータス取得や保存などで使用するコールバック
	// Callbacks to use for user status acquisition and saving
	protected Callback<UserStatsReceived_t>         m_UserStatsReceived;
	protected Callback<UserStatsStored_t>           m_UserStatsStored;
	protected Callback<UserAchievementStored_t>     m_UserAchievementStored;
	protected Callback<UserAchievementIconFetched_t> m_UserAchievementIconFetched;

	// リーダーボードの使用で使用するコールバック
	// Callbacks used in leaderboard
	private CallResult<LeaderboardFindResult_t>      [] m_LeaderboardFindResult;
	/// <summary>
	/// Each array has one slot per leaderboard, indexed by (int)E_LEADERBOARD. Start allocates the
	/// arrays; a slot gets its CallResult on the first request for that board, and every later
	/// request re-arms it with Set.
	/// </summary>
	private CallResult<LeaderboardScoreUploaded_t>   [] m_LeaderboardScoreUploaded;
	private CallResult<LeaderboardScoresDownloaded_t>[] m_LeaderboardScoresDownloaded;

	// オーバーレイ関連で使用するコールバック
	// Callbacks to use in overlay related
	private Callback<GameOverlayActivated_t>		m_GameOverlayActivated;

	/// <summary>
	/// In every delegate, bError is true when the request failed and false on success.
	/// </summary>
	public delegate void OnSuccessUserStatsReceived			(bool bError);
	public delegate void OnSuccessUserStatsStored			(bool bError);
	public delegate void OnSuccessUserAchievementStored		(bool bError);
	public delegate void OnSuccessUserAchievementIconFetched(bool bError);
	public delegate void OnSuccessLeaderboardFindResult		(bool bError);
	public delegate void OnSuccessLeaderboardScoreUploaded	(bool bError, Conf_Platform.E_LEADERBOARD eBoard);
	public delegate void OnSuccessLeaderboardScoresDownloaded(bool bError, Conf_Platform.E_LEADERBOARD eBoard);

	public string		sUserName;	//!< ユーザー名 / Username
	public CSteamID		steamId;	//!< ログイン中のユーザーのSteamID / SteamID of the logged-in user
	public CGameID		gameID;		//!< ゲームのSteamID / SteamID of the game
	public E_STATUS eStatus;		//!< 初期化ステータス / Initialization status

	/// <summary>
	/// Avatar textures are cached per user for the life of this object; entries are only ever
	/// added, never replaced.
	/// </summary>
	Dictionary<CSteamID, Texture2D> dicUserIcon;	//!< ユーザーアイコン格納用のディクショナリ（CSteamIDがキー）/ Dictionary for storing user icons (CSteamID is key)

	/// <summary>
	/// Indexed by (int)E_ACHIEVEMENT, so entry order must match the enum order; Awake builds it
	/// that way.
	/// </summary>
	public List<Achievement_t>	 listAchieve;		//!< 実績格納用のリスト / List for storing actual results
	/// <summary>
	/// The key is E_LEADERBOARD.ToString(). That is also the board name sent to Steam, so callbacks
	/// can map GetLeaderboardName back to an entry.
	/// </summary>
	public Dictionary<string, LeaderBoard_t> dicBoard;	//!< リーダーボードの識別子がkeyになっているディクショナリ / A dictionary keyed with identifiers for leaderboards

	/// <summary>
	/// Same units as SteamUtils.GetServerRealTime, which getTotalTime_fromStarting subtracts this
	/// from.
	/// </summary>
	public uint nAppStartTime;				//!< 起動時刻 / Startup time

	/// <summary>
	/// Count of requests still waiting for a reply. Requests add 1, callbacks subtract 1, and it
	/// never goes below 0. isConnect is true while it is above 0.
	/// </summary>
	int nConnectCounter;


//##### プロパティ / Property #####
	public bool IS_OVERLAY { get; set; }	//!< オーバーレイ使用中ならtrue


//##### 定数 / Constant #####
	private string FOLDER_NAME = "save";

	/// <summary>
	/// When true, no Steam call is made. Status goes straight to CONNECT_OK, Start registers
	/// nothing, and most calls return early.
	/// </summary>
	public bool bEditorMode;		//!< 仕様確認時用、Steamに繋げない

	public List<string> sDebugPath;	//!< セーブデータなどの保存先（デバッグ用）


	/*
	 * 実績を格納するクラス
	 */
	public class Achievement_t	// 実績
	{
		public Conf_Platform.E_ACHIEVEMENT	eAchievementID;	//!< 実績のID / Achievement ID

		public string sDisplayName;		//!< 実績の名前 / Name of achievement
		public string sDescription;		//!< 実績の説明 / Description of achievement
		public bool   bAchieved;		//!< 解除済みかどうかのフラグ / Flag indicating whether it has been released or not.
		public uint   nUnlockTime;		//!< 解除日時（UTC） / Release date (UTC)
		public float  fPercent;			//!< 全ユーザーにおける実績の取得割合 / Percentage of achievements obtained for all users

		public Achievement_t(Conf_Platform.E_ACHIEVEMENT eAchievementID, string sName, string sDesc)
		{
			this.eAchievementID = eAchievementID;
			this.sDisplayName = sName;
			this.sDescription = sDesc;
			this.bAchieved = false;
			this.nUnlockTime = 0;
			this.fPercent = 0.0f;
		}
	}

	/*
	 * リーダーボードを格納するクラス
	 */
	public class LeaderBoard_t
	{
		public Conf_Platform.E_LEADERBOARD eBoard;													//!< 識別子 / identifier
		public SteamLeaderboard_t hLeaderBoard;														//!< ロードしたリーダーボードのハンドル（SteamLeaderboard_t型） / The handle of the loaded leaderboard (SteamLeaderboard_t type)
		public List<LeaderboardEntry_t> listEntryUser;												//!< ロードしたリーダーボードのランキング情報LeaderboardEntry_tのリスト / List of leaderboard ranking information LeaderboardEntry_t of loaded leaderboard

		public SW_Mng.OnSuccessLeaderboardFindResult         onFindResult;
		public SW_Mng.OnSuccessLeaderboardScoreUploaded      onScoreUploaded;		//!< リーダーボードにスコアをアップロード完了した際のコールバック / Callback when score upload to leaderboard is completed
		public SW_Mng.OnSuccessLeaderboardScoresDownloaded   onScoresDownloaded;	//!< リーダーボードのスコア情報ダウンロード完了した際のコールバック / Callback when the leaderboard score information download is completed

		public LeaderBoard_t(Conf_Platform.E_LEADERBOARD eBoard)					//!< コンストラクタ / Constructor
		{
			this.eBoard = eBoard;
			this.listEntryUser = new List<LeaderboardEntry_t>();
			this.onFindResult = null;
			this.onScoreUploaded = null;
			this.onScoresDownloaded = null;
		}
	}

	/*
	 * 初期化ステータスを管理する列挙子
	 * Enumerator that manages initialization status
	 */
	public enum E_STATUS
	{
		NONE	= 0,
		SETUP,			//!< 初期化準備中 / Preparing for initialization
		CONNECT_NG,		//!< 初期化エラー / Initialization error
		CONNECT_OK,		//!< 初期化完了 / Initialization complete
	};


//##### アクセサ / Accessor #####
	public string USER_NAME { get { return sUserName; } }	//!< ユーザー名のプロパティ / Username property


	/*
	 * Awake
	 */
	void Awake()
	{
		// Skipping SETUP means Update never runs its one-time Steam setup, yet isEnable still
		// reports true.
		if (bEditorMode)
		{
			eStatus = E_STATUS.CONNECT_OK;
		}
		else
		{
			eStatus = E_STATUS.SETUP;		// セットアップ中 / In setup
		}

		// アイコンリストを生成 / Generate icon list
		dicUserIcon = new Dictionary<CSteamID, Texture2D>();

		// 通信カウンタを初期化 / Initialize communication counter
		nConnectCounter = 0;

		// オーバーレイ状態を初期化 / Initialize overlay status
		IS_OVERLAY = false;

		// 実績リストを初期化 / Initialize actual list
		listAchieve = new List<Achievement_t>();
		// ランキングリストを初期化 / Initialize ranking list
		dicBoard = new Dictionary<string, LeaderBoard_t>();

		// The index must equal the enum value, because every other method looks up
		// listAchieve[(int)eAch].
		for (int ii = 0; ii < (int)Conf_Platform.E_ACHIEVEMENT.MAX; ++ii)
		{
			listAchieve.Add(new Achievement_t((Conf_Platform.E_ACHIEVEMENT)ii, "", ""));
		}

		for (int ii = 0; ii < (int)Conf_Platform.E_LEADERBOARD.MAX; ++ii)
		{
			dicBoard.Add(((Conf_Platform.E_LEADERBOARD)ii).ToString(), new LeaderBoard_t((Conf_Platform.E_LEADERBOARD)ii));
		}
	}

	/*
	 * Start
	 */
	void Start()
	{
		// In editor mode the CallResult arrays stay null. The leaderboard methods are still safe
		// to call, because _setConnectCounter returns false before any indexing.
		if(bEditorMode) return;

		//##### CallBack登録 / CallBack registration #####
		// ユーザー情報
		m_UserStatsReceived          = Callback<UserStatsReceived_t>         .Create(OnUserStatsReceived);
		m_UserStatsStored            = Callback<UserStatsStored_t>           .Create(OnUserStatsStored);
		m_UserAchievementStored      = Callback<UserAchievementStored_t>     .Create(OnAchievementStored);
		m_UserAchievementIconFetched = Callback<UserAchievementIconFetched_t>.Create(OnUserAchievementIconFetched);

		// リーダーボード
		m_LeaderboardFindResult           = new CallResult<LeaderboardFindResult_t>      [(int)Conf_Platform.E_LEADERBOARD.MAX];
		m_LeaderboardScoreUploaded        = new CallResult<LeaderboardScoreUploaded_t>   [(int)Conf_Platform.E_LEADERBOARD.MAX];
		m_LeaderboardScoresDownloaded     = new CallResult<LeaderboardScoresDownloaded_t>[(int)Conf_Platform.E_LEADERBOARD.MAX];

		// オーバーレイ
		m_GameOverlayActivated      = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
	}

	/*
	 * Update
	 */
	void Update()
	{
		// Status stays SETUP until SteamManager reports that it is initialized.
		if (bEditorMode || !SteamManager.Initialized) return;

		// 初期化ステータス / Initialization status
		switch(eStatus)
		{
		// Only SETUP falls through. The block below then sets CONNECT_OK, so it runs once.
		case E_STATUS.SETUP:		// セットアップ中 / In setup
			break;
		case E_STATUS.CONNECT_NG:	// 接続失敗 / Connection error
		case E_STATUS.CONNECT_OK:	// 接続成功 / Successful connection
		default:
			return;
		}

		// ゲーム情報
		gameID		= new CGameID(SteamUtils.GetAppID());
		// gameID must be set before any reply arrives, because every stats callback compares its
		// m_nGameID against it.
		sUserName	= SteamFriends.GetPersonaName();
		steamId		= SteamUser.GetSteamID();
		nAppStartTime	= SteamUtils.GetServerRealTime();
		Debug.Log(gameID.ToString() + " : " + sUserName + " : " + steamId);

		// ランキング生成 / Ranking generation
		for (int ii = 0; ii < (int)Conf_Platform.E_LEADERBOARD.MAX; ++ii)
		{
			// Each request adds 1 to the counter, and each OnLeaderboardFindResult removes 1.
			createLeaderboard((Conf_Platform.E_LEADERBOARD)ii);
		}

		//ユーザーステータス取得要求 / User status acquisition request
		reqUserStats();

		//データ更新 / Data update
		eStatus		= E_STATUS.CONNECT_OK;
	}


	#region プライヴェート関数 / Private function
	private void _drawLog(string sLog)
	{
		Debug.Log(sLog);
	}

	//通信待ちかどうかを管理する  / Manage connection wait
	private bool _setConnectCounter(int nCount)
	{
		// 接続失敗ならreturn / return connection failure
		if (bEditorMode || !SteamManager.Initialized)
		{
			// Returning false tells the caller to skip its Steam call.
			_drawLog(string.Format("Error Steam API Connect. {0}", bEditorMode));
			return false;
		}

		// Clamped so that extra decrements stop at zero. Example: counter 1, two replies, 1-2 =
		// -1, stored as 0.
		nConnectCounter += nCount;
		if(0 > nConnectCounter) nConnectCounter = 0;
		return true;
	}

	// 実績データを取得する / Get performance data
	private void _getAchievement()
	{
		string strID;
		Achievement_t it;
		for (int ii = 0; ii < listAchieve.Count; ii++)
		{
			it = listAchieve[ii];
			strID = it.eAchievementID.ToString();
			// The out arguments write straight into the list entry. The name, description and
			// percent are filled only when this lookup succeeds; otherwise they keep the empty
			// values set in Awake.
			if (SteamUserStats.GetAchievementAndUnlockTime(strID, out it.bAchieved, out it.nUnlockTime))	// 実績の獲得状態と解除された日時（UTC）を取得するAPI/ API to get the achievement status and the date and time (UTC) when it was unlocked
			{
				SteamUserStats.GetAchievementAchievedPercent(strID, out it.fPercent);						// 全ユーザーにおける実績の取得割合を取得するAPI / API to get the percentage of acquisition of achievements for all users
				it.sDisplayName = SteamUserStats.GetAchievementDisplayAttribute(strID, "name");				// 実績の「表示名」を取得するAPI / API to get "display name" of achievement
				it.sDescription = SteamUserStats.GetAchievementDisplayAttribute(strID, "desc");				// 実績の「説明文」を取得するAPI / API to get the "description" of the achievement
			}
		}
	}

    // 統計データを取得する / Get statistical data
    private void _getStats()
    {
    }

//##### CALLBACK関数 / CALLBACK function #####
    // ユーザーステータス取得完了時 / Upon completion of user status acquisition
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		_drawLog("OnUserStatsReceived >>>>>>");
		// The decrement happens before the game-id check, so replies for other apps also lower the
		// counter.
		_setConnectCounter(-1);

		if (gameID.m_GameID != pCallback.m_nGameID)
			return;

		if (EResult.k_EResultOK == pCallback.m_eResult)						// 正常通信OK / Normal communication OK
		{
			_getAchievement();
		}
	}

	// ユーザー実績処理完了時 / Upon User Achievement Processing Completed
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		_drawLog("OnAchievementStored >>>>>>");
		_setConnectCounter(-1);

		// we may get callbacks for other games' stats arriving, ignore them
		if (gameID.m_GameID != pCallback.m_nGameID)
		{
			return;
		}

		// achievement UnLock
		if (0 == pCallback.m_nMaxProgress) // Indication of achievement progress (If set to 0, it doesn't display.)
		{
			// A max progress of 0 means a full unlock. Any other value is a progress notice, such
			// as one raised through IndicateAchievementProgress.
			_drawLog("Achievement Unlock! : " + pCallback.m_rgchAchievementName);
		}
		// achievement
		else
		{
			_drawLog("Achievement : " + pCallback.m_rgchAchievementName + "(" + pCallback.m_nCurProgress.ToString() + "," + pCallback.m_nMaxProgress.ToString() + ")");

		}
	}

    // ユーザー統計情報蓄積完了時 / Upon completion of user statistics accumulation
	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		_drawLog("OnUserStatsStored >>>>>>");
		_setConnectCounter(-1);

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)gameID != pCallback.m_nGameID) return;

		// 通信失敗じゃなくて（EResult正常）、かつ衝突エラーだったとき / When it is not a communication failure (normal EResult) and it is a collision error
		if ((EResult.k_EResultOK != pCallback.m_eResult) && (EResult.k_EResultInvalidState == pCallback.m_eResult))
		{
			// 再度最新の統計情報を取得する / Acquire the latest statistical information again
			UserStatsReceived_t userStatsReceived	= new UserStatsReceived_t();
								// Builds an OK receive for this game so the achievements are
								// re-read from the local cache. This direct call subtracts from
								// the counter a second time, and the clamp at zero absorbs it.
								userStatsReceived.m_eResult		= EResult.k_EResultOK;
								userStatsReceived.m_nGameID		= (ulong)gameID;
			// OnUserStatsReceivedを呼び出す
			OnUserStatsReceived(userStatsReceived);
		}
	}

    // ユーザーアイコン取得完了時 / Upon completion of user icon acquisition
	private void OnUserAchievementIconFetched(UserAchievementIconFetched_t pCallback)
	{
		_drawLog("OnUserAchievementIconFetched >>>>>>");
		_setConnectCounter(-1);

		if (gameID != pCallback.m_nGameID)
			return;
	}

	// ランキング情報取得完了時 / Leaderboard information Acquisition Completion
	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{
		_drawLog("OnLeaderboardFindResult >>>>>>");
		_setConnectCounter(-1);

		// When the board is not found, hLeaderBoard keeps its earlier value, which is zero until
		// the first success.
		if ((pCallback.m_bLeaderboardFound == 0) || bIOFailure) return;

		string strBoardName = SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard);
		// The name Steam returns must match an E_LEADERBOARD name, or the dictionary indexer
		// throws.
		dicBoard[strBoardName].hLeaderBoard = pCallback.m_hSteamLeaderboard;
	}

	// リーダーボードのスコアのアップロードが終わったとき / When the leaderboard score has been uploaded
	private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
	{
		_drawLog("OnLeaderboardScoreUploaded >>>>>>");
		_setConnectCounter(-1);

		// On failure no callback runs, so onScoreUploaded is only ever called with false.
		if((0 == pCallback.m_bSuccess) || bIOFailure) return;

		string strBoardName = SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard);

		if (null != dicBoard[strBoardName].onScoreUploaded)	dicBoard[strBoardName].onScoreUploaded(false, dicBoard[strBoardName].eBoard);
		_drawLog(string.Format("upload Score({0}) : {1}, Rank{2}→{3}", strBoardName, pCallback.m_nScore, pCallback.m_nGlobalRankPrevious, pCallback.m_nGlobalRankNew));
	}

	// リーダーボードのスコア情報の受け取りが終わったとき / When receiving the leaderboard score information
	private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
	{
		_drawLog("OnLeaderboardScoresDownloaded >>>>>>");
		// Passing 0 leaves the counter unchanged, matching reqLeaderboardEntries, which also
		// passes 0.
		_setConnectCounter(0);

		int ii;
		LeaderboardEntry_t itEntry;
		// A zero handle or an IO failure never reaches here: the CallResult set in
		// reqLeaderboardEntries reports it as bError true for its board.
		string strBoardName = SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard);

		// ユーザー情報をクリア / Clear user information
		dicBoard[strBoardName].listEntryUser.Clear();
		// The entry list is rebuilt only from this download; no earlier entries remain.
		for (ii = 0; ii < pCallback.m_cEntryCount; ii++)
		{
			// No per-entry details are requested (null buffer, length 0).
			SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, ii, out itEntry, null, 0);
			dicBoard[strBoardName].listEntryUser.Add(itEntry);
		}

		if (null != dicBoard[strBoardName].onScoresDownloaded) dicBoard[strBoardName].onScoresDownloaded(false, dicBoard[strBoardName].eBoard);
	}



//##### オーバーレイ / Overlay #####
	/*
	 * OnGameOverlayActivated
	 * 　Steam 　オーバーレイ起動時のコールバック
	 */
	private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		// m_bActive is 1 while the overlay is shown and 0 when it closes.
		IS_OVERLAY = (pCallback.m_bActive == 1);
	}
	#endregion


	#region プロパティ、フラグを調べる関数 / Function to check property and flag
	public bool isEnable() { return (E_STATUS.CONNECT_OK == eStatus); }
	public bool isConnect() { return 0 < nConnectCounter; }
	#endregion

	#region 1. ユーザー情報の取得・削除するAPI / API to get / delete user information
	/*
		ユーザーステータスを取得する
	 */
	public void reqUserStats()
	{
		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< reqUserStats ");

		// ユーザーの統計情報とアチーブメントをサーバーからダウンロードする
		SteamUserStats.RequestCurrentStats();
	}

	/*
		セーブデータ初期化
	*/
	public void reqResetAllStats()
	{
		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< reqResetAllStats ");

		// Passing true also clears achievements, not just stats.
		SteamUserStats.ResetAllStats( true );
	}


	/*
		実績の解除率を表示する
	*/
	public void setIndicateAchievement(Conf_Platform.E_ACHIEVEMENT eAch, uint nCur, uint nMax)
	{
		int eAch_i = (int)eAch;

		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< setIndicateAchievement");
		SteamUserStats.IndicateAchievementProgress(listAchieve[eAch_i].eAchievementID.ToString(), nCur, nMax);
	}

	/*
		実績解除を登録する
	*/
	public void unlockAchivement(int eAch)
	{
		Debug.Log("unlockAchivement : " + ((Conf_Platform.E_ACHIEVEMENT)eAch).ToString());

		if (bEditorMode) return;

		// The local flag is set at once. SetAchievement changes only Steam's local copy; it
		// reaches the server when sendStoreStats calls StoreStats.
		listAchieve[eAch].bAchieved = true;
		SteamUserStats.SetAchievement(listAchieve[eAch].eAchievementID.ToString());
	}

	/*
		実績解除状況を返す
	*/
	public bool isAchivement(int eAch)
	{
		// In editor mode every achievement reads as not unlocked.
		if (bEditorMode) return false;
		return listAchieve[eAch].bAchieved;
	}

	/*
		実績を未取得にする
	*/
	public void resetAchivement(int eAch)
	{
		int eAch_i = (int)eAch;
		// 実績を未取得にする処理 / Unobtaining a result
		SteamUserStats.ClearAchievement(listAchieve[eAch_i].eAchievementID.ToString());
	}

	/*
		セーブデータを送信する
	*/
	public void sendStoreStats()
	{
		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< sendStoreStats");

		// When StoreStats returns false, no stored callback follows, so the increment is undone
		// here.
		if (!SteamUserStats.StoreStats())	// サーバーに送信できなかったとき / When unable to send to the server
		{
			_drawLog("Send Store Stats. Error");
			_setConnectCounter(-1);
		}
	}

	/*
		セーブデータを初期化する
	*/
	public void resetAllStats()
	{
		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< resetAllStats");

		SteamUserStats.ResetAllStats(true);
	}
	#endregion

	#region 2.リーダーボード情報の取得・削除を行うAPI / API to acquire / delete leaderboard information
	/*
		リーダーボードを作成する
	*/
	public void createLeaderboard(Conf_Platform.E_LEADERBOARD eBoard)
	{
		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< createLeaderboard");

		// リーダーボードのハンドルを要求する / Request leaderboard handle
		SteamAPICall_t hSteamAPICall = SteamUserStats.FindOrCreateLeaderboard(eBoard.ToString(), ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);

		// FindOrCreateLeaderboard uses descending numeric settings only when it creates a new
		// board. An existing board keeps its own settings.
		if (null == m_LeaderboardFindResult[(int)eBoard])
		{
			m_LeaderboardFindResult[(int)eBoard] = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		}
		m_LeaderboardFindResult[(int)eBoard].Set(hSteamAPICall);
	}

	/*
		リーダーボードのハンドルを要求する
	*/
	public void reqLeaderboardHandle(Conf_Platform.E_LEADERBOARD eBoard)
	{
		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< reqLeaderboardHandle");

		// リーダーボードのハンドルを要求する / Request leaderboard handle
		SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard(eBoard.ToString());

		if (null == m_LeaderboardFindResult[(int)eBoard])
		{
			m_LeaderboardFindResult[(int)eBoard] = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		}
		m_LeaderboardFindResult[(int)eBoard].Set(hSteamAPICall);

	}

	/*
		ランキングにスコアをアップロードする
	*/
	public void uploadScore(Conf_Platform.E_LEADERBOARD eBoard, int nScore, SW_Mng.OnSuccessLeaderboardScoreUploaded onScoreUploaded)
	{
		if(!_setConnectCounter(1)) return;
		_drawLog("<<<<<< uploadScore");

		// Only one callback is kept per board, and the latest upload replaces it. hLeaderBoard
		// must already hold a found handle. KeepBest leaves the stored score unchanged unless the
		// new one is better.
		dicBoard[eBoard.ToString()].onScoreUploaded = onScoreUploaded;

		// ランキングへスコアを登録する / Registering a score in ranking
		SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(dicBoard[eBoard.ToString()].hLeaderBoard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, nScore, null, 0);

		if (null == m_LeaderboardScoreUploaded[(int)eBoard])
		{
			m_LeaderboardScoreUploaded[(int)eBoard] = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
		}
		m_LeaderboardScoreUploaded[(int)eBoard].Set(hSteamAPICall);
		
	}

	/*
		ランキング情報を取得する
	*/
	public void reqLeaderboardEntries(Conf_Platform.E_LEADERBOARD eBoard, ELeaderboardDataRequest eDateType, int nMin, int nMax, SW_Mng.OnSuccessLeaderboardScoresDownloaded onScoresDownloaded)
	{
		if(!_setConnectCounter(0)) return;
		_drawLog("<<<<<< reqLeaderboardEntries");

		dicBoard[eBoard.ToString()].onScoresDownloaded = onScoresDownloaded;
		// The nMin..nMax meaning depends on eDateType. For example, Global 1..10 gives the top
		// ten, and GlobalAroundUser -2..2 gives two rows either side of the user.
		SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(dicBoard[eBoard.ToString()].hLeaderBoard, eDateType, nMin, nMax);

		if (null == m_LeaderboardScoresDownloaded[(int)eBoard])
		{
			m_LeaderboardScoresDownloaded[(int)eBoard] = CallResult<LeaderboardScoresDownloaded_t>.Create(delegate (LeaderboardScoresDownloaded_t pCallback, bool bIOFailure) {
				if ((0 == pCallback.m_hSteamLeaderboard.m_SteamLeaderboard) || bIOFailure)
				{
					if (null != dicBoard[eBoard.ToString()].onScoresDownloaded) dicBoard[eBoard.ToString()].onScoresDownloaded(true, eBoard);
					return;
				}
				OnLeaderboardScoresDownloaded(pCallback, bIOFailure);
			});
		}
		m_LeaderboardScoresDownloaded[(int)eBoard].Set(hSteamAPICall);
	}
	#endregion

	#region 3.ユーザー情報のAPI / API for user information
	/*
		Steamのアイコンを取得する
	*/
	public void getUserIcon(CSteamID steamId, GameObject go, bool bLoad = true)
	{
		// The Y scale is flipped because Steam's RGBA rows start at the top, while Texture2D raw
		// data starts at the bottom row.
		go.transform.localScale = new Vector3(1f, -1f, 1f);

		// 一度読み込んだことあるならテクスチャを再利用
		// If you have read it once, reuse the texture
		if (dicUserIcon.ContainsKey(steamId))
		{
			// The cached texture is reused, but a new Sprite is created on every call.
			go.GetComponent<Image>().sprite = Sprite.Create(dicUserIcon[steamId], new Rect(0, 0, dicUserIcon[steamId].width, dicUserIcon[steamId].height), Vector2.zero);
			return;
		}

		bool bGetIcon = true;
		// Returns 0 for no avatar and -1 while it is still loading. In both cases GetImageSize
		// fails and a load is awaited.
		int icon = SteamFriends.GetSmallFriendAvatar(steamId);
		uint width, height;
		if (SteamUtils.GetImageSize(icon, out width, out height))
		{
			if ((0 < width) && (0 < height))
			{
				// 4 bytes per RGBA pixel, so a 32x32 avatar needs 4096 bytes.
				byte[] image = new byte[width * height * 4];
				Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, false);
				if (SteamUtils.GetImageRGBA(icon, image, (int)(width * height * 4)))
				{
					bGetIcon = false;
					texture.LoadRawTextureData(image);
					texture.Apply();
					// The cache holds a copy made by Instantiate.
					dicUserIcon.Add(steamId, Instantiate(texture));
					go.GetComponent<Image>().sprite = Sprite.Create(dicUserIcon[steamId], new Rect(0, 0, dicUserIcon[steamId].width, dicUserIcon[steamId].height), Vector2.zero);
				}
			}
		}

		// アイコンがなかったとき / When there is no icon
		if (bGetIcon && bLoad)
		{
			// The retry passes bLoad false, so it cannot register another wait and loop.
			if(!_setConnectCounter(1)) return;
			_drawLog("<<<<<< getUserIcon");

			// Runs on the avatar-loaded event and retries the lookup for this steamId once.
			Callback<AvatarImageLoaded_t> cbAvatarLoaded = null;
			cbAvatarLoaded = Callback<AvatarImageLoaded_t>.Create(delegate (AvatarImageLoaded_t param) {
				if (param.m_steamID != steamId) return;
				cbAvatarLoaded.Dispose();
				if (null != go) getUserIcon(steamId, go, false);
				_setConnectCounter(-1);
				_drawLog("getUserIcon >>>>>>");
			});
		}
	}
	#endregion

	#region 4. 時間関連のAPI / API related time
	/*
		サーバーの時刻取得
	*/
	public uint getNowServerTime()
	{
		// Returns 0 when Steam is not usable.
		if(!_setConnectCounter(0)) return 0;
		return SteamUtils.GetServerRealTime();
	}

	/*
		起動時からの累計時刻を取得
	*/
	public uint getTotalTime_fromStarting()
	{
		if(!_setConnectCounter(0)) return 0;
		// Elapsed seconds. Example: server time 1000 and start time 400 give 600.
		return (SteamUtils.GetServerRealTime() - nAppStartTime);
	}
	#endregion

	#region 5. アプリケーション情報 / Application information
	/*
		ゲームのルートパスを返す
	*/
	public string getAppDir()
	{
		if (bEditorMode || !SteamManager.Initialized) return "";

		string sInstallDir;
		// 260 is the buffer length given for the returned path.
		SteamApps.GetAppInstallDir(SteamUtils.GetAppID(), out sInstallDir, 260);
		// Creates the save folder on first use. "" means unavailable, either because Steam is not
		// usable or because creation failed.
		if (!Directory.Exists(sInstallDir + "/" + FOLDER_NAME))
		{
			try
			{
				Directory.CreateDirectory(sInstallDir + "/" + FOLDER_NAME);
			}
			catch (Exception)
			{
				return "";
			}
		}
		// The trailing slash lets callers append a file name directly.
		return sInstallDir + "/" + FOLDER_NAME + "/";
	}

	public string getSaveName(string sFilename)
	{
		if (bEditorMode || !SteamManager.Initialized) return "";

		// Adding the SteamID gives each account its own save file name.
		return sFilename + steamId;
	}

	/*
		ネットワーク接続状況の状態確認フラグ
		戻り値は true:OK / false:NG とします
	*/
	public bool isNetConnect()
	{
		bool result = false;

		// ネットワークのインターフェイスをすべて取得するよ / Get all network interfaces
		NetworkInterface[] adapters = null;
		int cnt = 0;
		try
		{
			adapters = NetworkInterface.GetAllNetworkInterfaces();
		}
		catch (Exception se)
		{
			_drawLog("ネットワークエラー : "+se.Message);
			return false;
		}

		foreach (NetworkInterface n in adapters)
		{
			if (n.OperationalStatus == OperationalStatus.Up)
			{
				// Counts only active interfaces, excluding loopback, type value 131 and adapters
				// named vEthernet.
				if (n.NetworkInterfaceType != NetworkInterfaceType.Loopback
					&& (int)n.NetworkInterfaceType != 131		//ゲーム機での起動チェック
					&& n.Name.IndexOf("vEthernet") < 0
					)
				{
					cnt++;
				}
			}
		}

		if (0 < cnt)
		{
			result = true;
		}

		return result;
	}

	/*
		プレイヤーの言語設定を取得する
	*/
	public string getLanguage()
	{
		// Falls back to "english" while the status is not CONNECT_OK.
		if (E_STATUS.CONNECT_OK != eStatus) return "english";

		return SteamApps.GetCurrentGameLanguage();
	}

	/*
		SteamDeckにて稼動するのかを返します
	*/
	public bool isRunSteamDeck()
	{
		if(bEditorMode) return false;
		return SteamUtils.IsSteamRunningOnSteamDeck();
	}

	/*
		SteamCloudのパスを返す
	*/
	private string _getCloudPath(string appName)
	{
		return "";
	}

	/*
		他タイトルを起動させるAPI
	*/
	public bool isAnotherGame(Conf_Platform.E_APP_ID eAppID)
	{
		return false;
	}

	#endregion
};

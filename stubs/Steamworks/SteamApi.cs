// Stand-in for the Steamworks.NET interface classes (SteamApps, SteamFriends, SteamUser, SteamUserStats, SteamInput, SteamUtils): they answer from SteamStandIn.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamApps
	{
		/// <summary>
		/// cchFolderBufferSize is ignored in this stub, so the whole folder comes back however
		/// small the buffer, unlike Steamworks, which copies at most that many bytes.
		/// </summary>
		public static uint GetAppInstallDir(AppId_t appID, out string pchFolder, uint cchFolderBufferSize)
		{
			pchFolder = SteamStandIn.InstallDir ?? "";
			return (uint)pchFolder.Length;
		}

		public static string GetCurrentGameLanguage()
		{
			return SteamStandIn.Language;
		}
	}

	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return SteamStandIn.PersonaName;
		}

		/// <summary>0: the user has no avatar.</summary>
		public static int GetSmallFriendAvatar(CSteamID steamIDFriend)
		{
			return 0;
		}
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			return SteamStandIn.UserId;
		}
	}

	public static class SteamUserStats
	{
		private static ulong GameId
		{
			get { return SteamStandIn.AppId; }
		}

		public static bool RequestCurrentStats()
		{
			UserStatsReceived_t data = new UserStatsReceived_t();
			data.m_nGameID = GameId;
			data.m_eResult = EResult.k_EResultOK;
			SteamAPI.QueueCallback(data);
			return true;
		}

		/// <summary>
		/// This stub returns true for any name, even before RequestCurrentStats has completed;
		/// Steamworks returns false when stats have not been received or the API name is not
		/// defined for the app. An unknown name just reads as not achieved.
		/// </summary>
		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			bool achieved;
			pbAchieved = SteamStandIn.Achievements.TryGetValue(pchName, out achieved) && achieved;
			return true;
		}

		public static bool GetAchievementAndUnlockTime(string pchName, out bool pbAchieved, out uint punUnlockTime)
		{
			GetAchievement(pchName, out pbAchieved);
			uint time;
			punUnlockTime = (pbAchieved && SteamStandIn.UnlockTimes.TryGetValue(pchName, out time)) ? time : 0u;
			return true;
		}

		/// <summary>
		/// Any name is accepted here and added to Achievements; Steamworks returns false for an API
		/// name the app does not define. ClearAchievement acts the same way.
		/// </summary>
		public static bool SetAchievement(string pchName)
		{
			bool achieved;
			if (!SteamStandIn.Achievements.TryGetValue(pchName, out achieved) || !achieved)
			{
				SteamStandIn.Achievements[pchName] = true;
				SteamStandIn.UnlockTimes[pchName] = SteamStandIn.NowUnixTime();
				if (!SteamStandIn.s_Changed.Contains(pchName))
				{
					SteamStandIn.s_Changed.Add(pchName);
				}
			}
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			SteamStandIn.Achievements[pchName] = false;
			SteamStandIn.UnlockTimes.Remove(pchName);
			if (!SteamStandIn.s_Changed.Contains(pchName))
			{
				SteamStandIn.s_Changed.Add(pchName);
			}
			return true;
		}

		/// <summary>Records the local achievements as stored and queues UserStatsStored_t, plus UserAchievementStored_t for each newly unlocked one.</summary>
		public static bool StoreStats()
		{
			foreach (KeyValuePair<string, bool> pair in SteamStandIn.Achievements)
			{
				SteamStandIn.StoredAchievements[pair.Key] = pair.Value;
			}

			UserStatsStored_t stored = new UserStatsStored_t();
			stored.m_nGameID = GameId;
			stored.m_eResult = EResult.k_EResultOK;
			SteamAPI.QueueCallback(stored);

			foreach (string name in SteamStandIn.s_Changed)
			{
				bool achieved;
				if (SteamStandIn.Achievements.TryGetValue(name, out achieved) && achieved)
				{
					UserAchievementStored_t data = new UserAchievementStored_t();
					data.m_nGameID = GameId;
					data.m_rgchAchievementName = name;
					UnityEngine.Debug.Log("Steam: achievement stored " + name);
					data.m_nCurProgress = 0;
					data.m_nMaxProgress = 0;
					SteamAPI.QueueCallback(data);
				}
			}
			SteamStandIn.s_Changed.Clear();
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			if (bAchievementsToo)
			{
				SteamStandIn.Achievements.Clear();
				SteamStandIn.UnlockTimes.Clear();
				SteamStandIn.StoredAchievements.Clear();
				SteamStandIn.s_Changed.Clear();
			}
			return true;
		}

		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
		{
			UserAchievementStored_t data = new UserAchievementStored_t();
			data.m_nGameID = GameId;
			data.m_rgchAchievementName = pchName;
			data.m_nCurProgress = nCurProgress;
			data.m_nMaxProgress = nMaxProgress;
			SteamAPI.QueueCallback(data);
			return true;
		}

		/// <summary>Global percentages are never requested here, so none is known.</summary>
		public static bool GetAchievementAchievedPercent(string pchName, out float pflPercent)
		{
			pflPercent = 0f;
			return false;
		}

		/// <summary>"name" gives the API name (no display names are configured); other keys give "".</summary>
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
		{
			return pchKey == "name" ? pchName : "";
		}

		/// <summary>Leaderboards are never found: the result arrives with m_bLeaderboardFound = 0.</summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			return SteamAPI.QueueCallResult(new LeaderboardFindResult_t(), false);
		}

		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			return SteamAPI.QueueCallResult(new LeaderboardFindResult_t(), false);
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
		{
			return "";
		}

		/// <summary>No leaderboard handle is ever valid: the call is refused (invalid handle, no result).</summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			return SteamAPICall_t.Invalid;
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = new LeaderboardEntry_t();
			return false;
		}
	}

	/// <summary>No controller is ever connected.</summary>
	public static class SteamInput
	{
		public static bool Init(bool bExplicitlyCallRunFrame)
		{
			return true;
		}

		public static bool Shutdown()
		{
			return true;
		}

		public static int GetConnectedControllers(InputHandle_t[] handlesOut)
		{
			if (handlesOut != null)
			{
				for (int i = 0; i < handlesOut.Length; i++)
				{
					handlesOut[i] = new InputHandle_t(0);
				}
			}
			return 0;
		}

		public static InputActionSetHandle_t GetActionSetHandle(string pszActionSetName)
		{
			return new InputActionSetHandle_t(0);
		}

		public static InputDigitalActionHandle_t GetDigitalActionHandle(string pszActionName)
		{
			return new InputDigitalActionHandle_t(0);
		}

		public static InputAnalogActionHandle_t GetAnalogActionHandle(string pszActionName)
		{
			return new InputAnalogActionHandle_t(0);
		}

		public static InputDigitalActionData_t GetDigitalActionData(InputHandle_t inputHandle, InputDigitalActionHandle_t digitalActionHandle)
		{
			return new InputDigitalActionData_t();
		}

		public static InputAnalogActionData_t GetAnalogActionData(InputHandle_t inputHandle, InputAnalogActionHandle_t analogActionHandle)
		{
			return new InputAnalogActionData_t();
		}

		public static ESteamInputType GetInputTypeForHandle(InputHandle_t inputHandle)
		{
			return ESteamInputType.k_ESteamInputType_Unknown;
		}

		public static void TriggerVibration(InputHandle_t inputHandle, ushort usLeftSpeed, ushort usRightSpeed)
		{
		}
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(SteamStandIn.AppId);
		}

		public static bool IsSteamRunningOnSteamDeck()
		{
			return false;
		}

		/// <summary>Unix seconds (UTC).</summary>
		public static uint GetServerRealTime()
		{
			return SteamStandIn.NowUnixTime();
		}

		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			pnWidth = 0;
			pnHeight = 0;
			return false;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			return false;
		}
	}
}

// Stand-in for Steamworks.NET handle, id and callback-data structs and enums: plain values with the fields named as in Steamworks.NET.
using System;

namespace Steamworks
{
	public static class Constants
	{
		public const int STEAM_INPUT_MAX_COUNT = 16;
	}

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidState = 11,
	}

	/// <summary>
	/// This enum has no members in this stub, unlike Steamworks.NET, which defines Global,
	/// GlobalAroundUser, Friends and Users.
	/// </summary>
	public enum ELeaderboardDataRequest
	{
	}

	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNumeric = 1,
	}

	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodDescending = 2,
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
	}

	/// <summary>
	/// Steamworks.NET also has members 6, 7 and 11, which this stub leaves out, so those values
	/// print as bare numbers.
	/// </summary>
	public enum ESteamInputType
	{
		k_ESteamInputType_Unknown = 0,
		k_ESteamInputType_SteamController = 1,
		k_ESteamInputType_XBox360Controller = 2,
		k_ESteamInputType_XBoxOneController = 3,
		k_ESteamInputType_GenericGamepad = 4,
		k_ESteamInputType_PS4Controller = 5,
		k_ESteamInputType_SwitchJoyConPair = 8,
		k_ESteamInputType_SwitchJoyConSingle = 9,
		k_ESteamInputType_SwitchProController = 10,
		k_ESteamInputType_PS3Controller = 12,
		k_ESteamInputType_PS5Controller = 13,
		k_ESteamInputType_SteamDeckController = 14,
	}

	public struct AppId_t : IEquatable<AppId_t>
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}

		public override string ToString()
		{
			return m_AppId.ToString();
		}

		public override bool Equals(object other)
		{
			return other is AppId_t && this == (AppId_t)other;
		}

		public override int GetHashCode()
		{
			return m_AppId.GetHashCode();
		}

		public bool Equals(AppId_t other)
		{
			return m_AppId == other.m_AppId;
		}

		public static bool operator ==(AppId_t x, AppId_t y)
		{
			return x.m_AppId == y.m_AppId;
		}

		public static bool operator !=(AppId_t x, AppId_t y)
		{
			return !(x == y);
		}
	}

	public struct CSteamID : IEquatable<CSteamID>, IComparable<CSteamID>
	{
		public ulong m_SteamID;

		public CSteamID(ulong ulSteamID)
		{
			m_SteamID = ulSteamID;
		}

		public override string ToString()
		{
			return m_SteamID.ToString();
		}

		public override bool Equals(object other)
		{
			return other is CSteamID && this == (CSteamID)other;
		}

		public override int GetHashCode()
		{
			return m_SteamID.GetHashCode();
		}

		public bool Equals(CSteamID other)
		{
			return m_SteamID == other.m_SteamID;
		}

		public int CompareTo(CSteamID other)
		{
			return m_SteamID.CompareTo(other.m_SteamID);
		}

		public static bool operator ==(CSteamID x, CSteamID y)
		{
			return x.m_SteamID == y.m_SteamID;
		}

		public static bool operator !=(CSteamID x, CSteamID y)
		{
			return !(x == y);
		}
	}

	public struct CGameID : IEquatable<CGameID>, IComparable<CGameID>
	{
		public ulong m_GameID;

		public CGameID(AppId_t nAppID)
		{
			m_GameID = nAppID.m_AppId;
		}

		public override string ToString()
		{
			return m_GameID.ToString();
		}

		public override bool Equals(object other)
		{
			return other is CGameID && this == (CGameID)other;
		}

		public override int GetHashCode()
		{
			return m_GameID.GetHashCode();
		}

		public bool Equals(CGameID other)
		{
			return m_GameID == other.m_GameID;
		}

		public int CompareTo(CGameID other)
		{
			return m_GameID.CompareTo(other.m_GameID);
		}

		public static bool operator ==(CGameID x, CGameID y)
		{
			return x.m_GameID == y.m_GameID;
		}

		public static bool operator !=(CGameID x, CGameID y)
		{
			return !(x == y);
		}

		public static explicit operator ulong(CGameID that)
		{
			return that.m_GameID;
		}
	}

	public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value)
		{
			m_SteamAPICall = value;
		}

		public override string ToString()
		{
			return m_SteamAPICall.ToString();
		}

		public override bool Equals(object other)
		{
			return other is SteamAPICall_t && this == (SteamAPICall_t)other;
		}

		public override int GetHashCode()
		{
			return m_SteamAPICall.GetHashCode();
		}

		public bool Equals(SteamAPICall_t other)
		{
			return m_SteamAPICall == other.m_SteamAPICall;
		}

		public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y)
		{
			return x.m_SteamAPICall == y.m_SteamAPICall;
		}

		public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y)
		{
			return !(x == y);
		}
	}

	/// <summary>
	/// This stub has no == or != and no IEquatable, unlike Steamworks.NET, so handles compare only
	/// through Equals.
	/// </summary>
	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;

		public override string ToString()
		{
			return m_SteamLeaderboard.ToString();
		}
	}

	public struct SteamLeaderboardEntries_t
	{
	}

	public struct InputHandle_t
	{
		public ulong m_InputHandle;

		public InputHandle_t(ulong value)
		{
			m_InputHandle = value;
		}
	}

	public struct InputActionSetHandle_t
	{
		public ulong m_InputActionSetHandle;

		public InputActionSetHandle_t(ulong value)
		{
			m_InputActionSetHandle = value;
		}
	}

	public struct InputDigitalActionHandle_t
	{
		public ulong m_InputDigitalActionHandle;

		public InputDigitalActionHandle_t(ulong value)
		{
			m_InputDigitalActionHandle = value;
		}
	}

	public struct InputAnalogActionHandle_t
	{
		public ulong m_InputAnalogActionHandle;

		public InputAnalogActionHandle_t(ulong value)
		{
			m_InputAnalogActionHandle = value;
		}
	}

	public struct InputAnalogActionData_t
	{
		public float x;
		public float y;
	}

	/// <summary>
	/// Steamworks.NET also carries bActive here; this stub keeps only bState.
	/// </summary>
	public struct InputDigitalActionData_t
	{
		public byte bState;
	}

	/// <summary>
	/// This stub has no fields, unlike Steamworks.NET, where an entry holds the user, global rank,
	/// score and detail count.
	/// </summary>
	public struct LeaderboardEntry_t
	{
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public struct UserAchievementIconFetched_t
	{
		public CGameID m_nGameID;
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}

	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	public struct AvatarImageLoaded_t
	{
		public CSteamID m_steamID;
	}
}

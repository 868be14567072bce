// Stand-in for the Steam client's state (a sign-in service with one user): settings the host fills in, plus the user's achievements kept in memory.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamStandIn
	{
		/// <summary>What SteamManager.Initialized reports.</summary>
		public static bool Initialized = true;

		public static string PersonaName = "Player";

		/// <summary>Folder that SteamApps.GetAppInstallDir reports (saves go under it).</summary>
		public static string InstallDir = ".";

		/// <summary>A Steam language API name, as an E_LANGUAGE member name ("english", "japanese", ...).</summary>
		public static string Language = "english";

		public static uint AppId = 480;

		public static ulong SteamId = 76561197960287930UL;

		/// <summary>Achievement API name -> unlocked, as the client's local copy (SetAchievement changes it at once).</summary>
		public static Dictionary<string, bool> Achievements = new Dictionary<string, bool>();

		/// <summary>Achievement API name -> unlock time (Unix seconds) for unlocked achievements.</summary>
		public static Dictionary<string, uint> UnlockTimes = new Dictionary<string, uint>();

		/// <summary>Achievement API name -> unlocked, as last sent by StoreStats.</summary>
		public static Dictionary<string, bool> StoredAchievements = new Dictionary<string, bool>();

		/// <summary>Names changed by Set/ClearAchievement since the last StoreStats.</summary>
		internal static List<string> s_Changed = new List<string>();

		public static CSteamID UserId
		{
			get { return new CSteamID(SteamId); }
		}

		public static uint NowUnixTime()
		{
			return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>Back to a signed-in user with no achievements and no queued callbacks.</summary>
		public static void Reset()
		{
			Initialized = true;
			Achievements.Clear();
			UnlockTimes.Clear();
			StoredAchievements.Clear();
			s_Changed.Clear();
			SteamAPI.ClearPending();
		}
	}
}

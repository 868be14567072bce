// Stand-in for the Steamworks.NET sample script SteamManager (global namespace): Initialized reports the Steam stand-in's sign-in; when present in a scene it runs the Steam callbacks each frame.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized
	{
		get { return SteamStandIn.Initialized; }
	}

	protected virtual void Update()
	{
		if (!Initialized)
		{
			return;
		}
		SteamAPI.RunCallbacks();
	}
}

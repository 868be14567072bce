/*
 * Shared directory paths built from Unity's application paths, each ending in a slash so a file
 * name can be appended directly, plus two input thresholds. The values are set by static
 * initializers when the class is first used.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class GS_Def
{
	public GS_Def()
	{
	}

	public static string LOCAL_SAVEPOINT_DIR = Application.persistentDataPath + "/";

	public static string LOCAL_SAVECACHE_DIR = Application.temporaryCachePath + "/";

	public static string LOCAL_ASSETBUNDLE_DIR = Application.temporaryCachePath + "/";

	public static string STREAMING_ASSET_DIR = Application.streamingAssetsPath + "/";

	public static string RESOUCES_DIR = Application.dataPath + "/";

	public static float LONG_TAP_TIME = 1f;

	public static float SWIPE_DISTANCE = 40f;
}

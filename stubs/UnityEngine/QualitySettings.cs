// Stand-in for UnityEngine.QualitySettings: the settings src/ sets, kept as plain values.
namespace UnityEngine
{
	public static class QualitySettings
	{
		/// <summary>0 = no vertical sync, 1 = every vblank, 2 = every second vblank.</summary>
		public static int vSyncCount { get; set; } = 1;
	}
}

// Stand-in for UnityEngine.Cursor: the pointer's visibility as a plain value.
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}

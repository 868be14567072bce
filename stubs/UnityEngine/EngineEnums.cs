// Stand-in for small UnityEngine enums (rendering, text layout, audio analysis, logging,
// loading priority): the members src/ uses, with Unity's values.
namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Default = 7
	}

	public enum TextureFormat
	{
		RGBA32 = 4
	}

	public enum FFTWindow
	{
		Triangle = 1
	}

	public enum FontStyle
	{
		Normal = 0
	}

	public enum HorizontalWrapMode
	{
		Wrap = 0
	}

	public enum VerticalWrapMode
	{
		Truncate = 0
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleCenter = 4
	}

	public enum ThreadPriority
	{
		High = 4
	}
}

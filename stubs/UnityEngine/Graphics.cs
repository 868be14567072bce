// Stand-in for UnityEngine.Graphics and ScreenCapture: nothing is drawn, so a blit only makes the
// destination the active render target and a screenshot only records the path asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			RenderTexture.active = dest;
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			RenderTexture.active = dest;
		}
	}

	public static class ScreenCapture
	{
		private static readonly List<string> s_requested = new List<string>();

		/// <summary>The paths CaptureScreenshot was asked to write (no file is written); for hosts and tests.</summary>
		public static IList<string> requestedPaths { get { return s_requested.AsReadOnly(); } }

		public static void CaptureScreenshot(string filename)
		{
			s_requested.Add(filename);
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
			s_requested.Add(filename);
		}
	}
}

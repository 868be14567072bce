// Stand-in for UnityEngine.Graphics and ScreenCapture: nothing is drawn, so a blit only makes the
// destination the active render target and a screenshot writes nothing.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			RenderTexture.active = dest;
		}
	}

	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
		}
	}
}

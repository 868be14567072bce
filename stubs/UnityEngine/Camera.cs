// Stand-in for UnityEngine.Camera: keeps its viewport rect and target texture; Render draws nothing.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] private RenderTexture m_TargetTexture;

		/// <summary>The normalized viewport (0..1 of the screen).</summary>
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

		public void Render()
		{
		}
	}
}

// Stand-in for UnityEngine.Sprite: a blank sprite that keeps its rect.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		[SerializeField] private Rect m_Rect;

		private Sprite()
		{
		}

		public Rect rect { get { return m_Rect; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		/// <summary>
		/// Keeps only rect; Unity also builds the sprite from texture, pivot and pixelsPerUnit.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.m_Rect = rect;
			return sprite;
		}
	}
}

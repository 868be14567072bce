// Stand-in for UnityEngine.U2D.Animation.SpriteResolver (2D Animation package): keeps its category and label; resolving puts a blank sprite named after the label on the object's SpriteRenderer.
namespace UnityEngine.U2D.Animation
{
	public class SpriteResolver : MonoBehaviour
	{
		[SerializeField]
		private string m_Category = "";

		[SerializeField]
		private string m_Label = "";

		public string GetCategory()
		{
			return m_Category;
		}

		public string GetLabel()
		{
			return m_Label;
		}

		/// <summary>Every category and label exists in the blank sprite library, so this always succeeds.</summary>
		public bool SetCategoryAndLabel(string category, string label)
		{
			m_Category = category ?? "";
			m_Label = label ?? "";
			return true;
		}

		public bool ResolveSpriteToSpriteRenderer()
		{
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			if (spriteRenderer == null)
			{
				return false;
			}
			Sprite current = spriteRenderer.sprite;
			if (current == null || current.name != m_Label)
			{
				spriteRenderer.sprite = BlankSprite.Create(m_Label);
			}
			return true;
		}
	}
}

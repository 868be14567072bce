// Stand-in for UnityEngine.U2D.SpriteAtlas (Unity 2D): an atlas gives a blank Sprite named after whatever sprite is asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		private readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

		public bool isVariant
		{
			get { return false; }
		}

		public string tag
		{
			get { return name; }
		}

		/// <summary>Number of sprites given out so far (the atlas content is not written here).</summary>
		public int spriteCount
		{
			get { return m_Sprites.Count; }
		}

		public bool CanBindTo(Sprite sprite)
		{
			return sprite != null && m_Sprites.ContainsValue(sprite);
		}

		/// <summary>A blank sprite named name (the same one each time for a name).</summary>
		public Sprite GetSprite(string name)
		{
			if (name == null)
			{
				return null;
			}
			Sprite sprite;
			if (!m_Sprites.TryGetValue(name, out sprite) || sprite == null)
			{
				sprite = BlankSprite.Create(name);
				m_Sprites[name] = sprite;
			}
			return sprite;
		}

		public int GetSprites(Sprite[] sprites)
		{
			int count = 0;
			foreach (Sprite sprite in m_Sprites.Values)
			{
				if (count >= sprites.Length)
				{
					break;
				}
				sprites[count++] = sprite;
			}
			return count;
		}

		public int GetSprites(Sprite[] sprites, string name)
		{
			if (sprites.Length == 0)
			{
				return 0;
			}
			sprites[0] = GetSprite(name);
			return 1;
		}
	}

	internal static class BlankSprite
	{
		public static Sprite Create(string name)
		{
			Sprite sprite = (Sprite)Activator.CreateInstance(typeof(Sprite), true);
			sprite.name = name ?? "";
			return sprite;
		}
	}
}

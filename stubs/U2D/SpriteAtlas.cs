// Stand-in for UnityEngine.U2D.SpriteAtlas (Unity 2D): an atlas gives a blank Sprite named after whatever sprite is asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		private readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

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

// Part of the stand-in for Unity UI and TextMeshPro text (Unity UI package): a plain estimate of the size a
// text needs, used for preferredWidth/preferredHeight since no font is rendered. A wide (CJK) character takes
// the font size, any other half of it; a line is the font size times the line spacing.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	internal static class TextMeasure
	{
		static readonly Regex s_Tags = new Regex("<[^<>]+>");

		public static string StripTags(string text)
		{
			return string.IsNullOrEmpty(text) ? "" : s_Tags.Replace(text, "");
		}

		static float CharWidth(char c, float fontSize)
		{
			return c >= '\u2E80' ? fontSize : fontSize * 0.5f;
		}

		/// <summary>Width and height of text at fontSize; wrapWidth above zero wraps lines at that width.</summary>
		public static Vector2 Measure(string text, float fontSize, float lineSpacing, bool richText, float wrapWidth)
		{
			string plain = richText ? StripTags(text) : (text ?? "");
			if (plain.Length == 0)
			{
				return Vector2.zero;
			}
			float widest = 0f;
			int lines = 0;
			foreach (string line in plain.Replace("\r", "").Split('\n'))
			{
				float width = 0f;
				lines++;
				foreach (char c in line)
				{
					float w = CharWidth(c, fontSize);
					if (wrapWidth > 0f && width > 0f && width + w > wrapWidth)
					{
						widest = Mathf.Max(widest, width);
						width = 0f;
						lines++;
					}
					width += w;
				}
				widest = Mathf.Max(widest, width);
			}
			return new Vector2(widest, lines * fontSize * lineSpacing);
		}
	}
}

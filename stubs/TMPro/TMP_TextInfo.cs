// Stand-in for TMPro.TMP_TextInfo, TMP_LinkInfo and TMP_TextUtilities (TextMeshPro package): the counts and
// <link> tags of a text read from its string; nothing is laid out, so no point ever falls on a link.
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	public struct TMP_LinkInfo
	{
		public TMP_Text textComponent;
		public int hashCode;
		public int linkIdFirstCharacterIndex;
		public int linkIdLength;
		public int linkTextfirstCharacterIndex;
		public int linkTextLength;
		internal string linkID;
		internal string linkText;

		public string GetLinkID()
		{
			return linkID ?? string.Empty;
		}

		public string GetLinkText()
		{
			return linkText ?? string.Empty;
		}
	}

	public class TMP_TextInfo
	{
		static readonly Regex s_Link = new Regex("<link(?:=\"?([^\">]*)\"?)?>(.*?)</link>", RegexOptions.Singleline);

		public TMP_Text textComponent;
		public int characterCount;
		public int spaceCount;
		public int wordCount;
		public int linkCount;
		public int lineCount;
		public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

		public TMP_TextInfo()
		{
		}

		public TMP_TextInfo(TMP_Text textComponent)
		{
			this.textComponent = textComponent;
		}

		/// <summary>Reads the counts and links of text (rich-text tags are not characters).</summary>
		internal void Parse(string text, bool richText)
		{
			string source = text ?? string.Empty;
			string plain = richText ? UnityEngine.UI.TextMeasure.StripTags(source) : source;
			characterCount = plain.Length;
			spaceCount = 0;
			foreach (char c in plain)
			{
				if (c == ' ')
				{
					spaceCount++;
				}
			}
			wordCount = plain.Split(new[] { ' ', '\n', '\t' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
			lineCount = plain.Length == 0 ? 0 : plain.Split('\n').Length;
			if (!richText)
			{
				linkCount = 0;
				linkInfo = new TMP_LinkInfo[0];
				return;
			}
			MatchCollection matches = s_Link.Matches(source);
			linkCount = matches.Count;
			linkInfo = new TMP_LinkInfo[matches.Count];
			for (int i = 0; i < matches.Count; i++)
			{
				Match m = matches[i];
				TMP_LinkInfo info = new TMP_LinkInfo();
				info.textComponent = textComponent;
				info.linkID = m.Groups[1].Value;
				info.linkText = UnityEngine.UI.TextMeasure.StripTags(m.Groups[2].Value);
				info.hashCode = info.linkID.GetHashCode();
				info.linkIdFirstCharacterIndex = m.Groups[1].Index;
				info.linkIdLength = m.Groups[1].Length;
				info.linkTextfirstCharacterIndex = UnityEngine.UI.TextMeasure.StripTags(source.Substring(0, m.Index)).Length;
				info.linkTextLength = info.linkText.Length;
				linkInfo[i] = info;
			}
		}
	}

	public static class TMP_TextUtilities
	{
		/// <summary>The index of the link under position, or -1: no glyph is placed on screen here, so
		/// nothing is ever under the pointer.</summary>
		public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
		{
			return -1;
		}
	}
}

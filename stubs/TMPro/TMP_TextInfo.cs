// Stand-in for TMPro.TMP_TextInfo, TMP_LinkInfo and TMP_TextUtilities (TextMeshPro package): the counts and
// <link> tags of a text read from its string; nothing is laid out, so no point ever falls on a link.
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	public struct TMP_LinkInfo
	{
		public int hashCode;
		public int linkTextfirstCharacterIndex;
		internal string linkID;
		internal string linkText;

		public string GetLinkID()
		{
			return linkID ?? string.Empty;
		}
	}

	public class TMP_TextInfo
	{
		static readonly Regex s_Link = new Regex("<link(?:=\"?([^\">]*)\"?)?>(.*?)</link>", RegexOptions.Singleline);

		public int characterCount;
		public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

		public TMP_TextInfo()
		{
		}

		public TMP_TextInfo(TMP_Text textComponent)
		{
		}

		/// <summary>Reads the counts and links of text (rich-text tags are not characters).</summary>
		internal void Parse(string text, bool richText)
		{
			string source = text ?? string.Empty;
			string plain = richText ? UnityEngine.UI.TextMeasure.StripTags(source) : source;
			characterCount = plain.Length;
			if (!richText)
			{
				linkInfo = new TMP_LinkInfo[0];
				return;
			}
			MatchCollection matches = s_Link.Matches(source);
			linkInfo = new TMP_LinkInfo[matches.Count];
			for (int i = 0; i < matches.Count; i++)
			{
				Match m = matches[i];
				TMP_LinkInfo info = new TMP_LinkInfo();
				info.linkID = m.Groups[1].Value;
				info.linkText = UnityEngine.UI.TextMeasure.StripTags(m.Groups[2].Value);
				info.hashCode = info.linkID.GetHashCode();
				info.linkTextfirstCharacterIndex = UnityEngine.UI.TextMeasure.StripTags(source.Substring(0, m.Index)).Length;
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

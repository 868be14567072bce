// Stand-in for TMPro.TMP_Text and TextMeshProUGUI (TextMeshPro package): the text and its
// settings kept as values. SetText stores the string; textInfo and preferredWidth/preferredHeight are
// read from the string, since nothing is rendered.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField]
		protected string m_text = string.Empty;
		[SerializeField]
		protected TMP_FontAsset m_fontAsset;
		[SerializeField]
		protected Material m_sharedMaterial;
		[SerializeField]
		protected float m_fontSize = 36f;
		[SerializeField]
		protected float m_fontSizeMin = 18f;
		[SerializeField]
		protected float m_fontSizeMax = 72f;
		[SerializeField]
		protected bool m_enableAutoSizing;
		[SerializeField]
		protected FontStyles m_fontStyle = FontStyles.Normal;
		[SerializeField]
		protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
		[SerializeField]
		protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
		[SerializeField]
		protected bool m_enableWordWrapping = true;
		[SerializeField]
		protected TextureMappingOptions m_horizontalMapping = TextureMappingOptions.Character;
		[SerializeField]
		protected TextureMappingOptions m_verticalMapping = TextureMappingOptions.Character;
		[SerializeField]
		protected int m_maxVisibleCharacters = 99999;
		[SerializeField]
		protected bool m_isRichText = true;

		private TMP_TextInfo m_textInfo;
		private string m_parsedText;

		protected TMP_Text()
		{
		}

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}

		public TMP_FontAsset font
		{
			get { return m_fontAsset; }
			set { m_fontAsset = value; }
		}

		public virtual Material fontSharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public float fontSizeMin
		{
			get { return m_fontSizeMin; }
			set { m_fontSizeMin = value; }
		}

		public float fontSizeMax
		{
			get { return m_fontSizeMax; }
			set { m_fontSizeMax = value; }
		}

		public bool enableAutoSizing
		{
			get { return m_enableAutoSizing; }
			set { m_enableAutoSizing = value; }
		}

		public FontStyles fontStyle
		{
			get { return m_fontStyle; }
			set { m_fontStyle = value; }
		}

		public TextAlignmentOptions alignment
		{
			get { return m_textAlignment; }
			set { m_textAlignment = value; }
		}

		public TextOverflowModes overflowMode
		{
			get { return m_overflowMode; }
			set { m_overflowMode = value; }
		}

		public bool enableWordWrapping
		{
			get { return m_enableWordWrapping; }
			set { m_enableWordWrapping = value; }
		}

		public TextureMappingOptions horizontalMapping
		{
			get { return m_horizontalMapping; }
			set { m_horizontalMapping = value; }
		}

		public TextureMappingOptions verticalMapping
		{
			get { return m_verticalMapping; }
			set { m_verticalMapping = value; }
		}

		public int maxVisibleCharacters
		{
			get { return m_maxVisibleCharacters; }
			set { m_maxVisibleCharacters = value; }
		}

		/// <summary>Counts and links of the current text (read again whenever the text has changed).</summary>
		public TMP_TextInfo textInfo
		{
			get
			{
				if (m_textInfo == null)
				{
					m_textInfo = new TMP_TextInfo(this);
				}
				// Parsed again on read whenever the text has changed, so the counts match a text
				// set a moment before; in TextMeshPro, textInfo is filled when the mesh is
				// generated and can lag until ForceMeshUpdate or the next rebuild.
				if (m_parsedText != m_text)
				{
					m_textInfo.Parse(m_text, m_isRichText);
					m_parsedText = m_text;
				}
				return m_textInfo;
			}
		}

		/// <summary>Estimated width of the text on unwrapped lines.</summary>
		public float preferredWidth
		{
			get { return TextMeasure.Measure(m_text, m_fontSize, 1f, m_isRichText, 0f).x; }
		}

		/// <summary>Estimated height of the text, wrapped at the current width when word wrapping is on.</summary>
		public float preferredHeight
		{
			get
			{
				float wrap = m_enableWordWrapping ? rectTransform.rect.width : 0f;
				return TextMeasure.Measure(m_text, m_fontSize, 1f, m_isRichText, wrap).y;
			}
		}

		public void SetText(string sourceText)
		{
			text = sourceText;
		}

		public void SetText(string sourceText, bool syncTextInputBox)
		{
			text = sourceText;
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
		protected TextMeshProUGUI()
		{
		}
	}
}

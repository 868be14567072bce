// Stand-in for UnityEngine.UI.Text (Unity UI package): the string and its font settings kept as values;
// preferredWidth/preferredHeight are estimated from the string (nothing is rendered).
namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity, setting any of these properties marks nothing dirty for rebuild or relayout.
	/// </summary>
	public class Text : MaskableGraphic
	{
		[SerializeField]
		private Font m_Font;
		[SerializeField]
		private int m_FontSize = 14;
		[SerializeField]
		private FontStyle m_FontStyle = FontStyle.Normal;
		[SerializeField]
		private bool m_BestFit = false;
		[SerializeField]
		private TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[SerializeField]
		private bool m_AlignByGeometry = false;
		[SerializeField]
		private bool m_RichText = true;
		[SerializeField]
		private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
		[SerializeField]
		private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
		[SerializeField]
		private float m_LineSpacing = 1f;
		[SerializeField]
		protected string m_Text = string.Empty;

		protected Text()
		{
		}

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public FontStyle fontStyle
		{
			get { return m_FontStyle; }
			set { m_FontStyle = value; }
		}

		public bool resizeTextForBestFit
		{
			get { return m_BestFit; }
			set { m_BestFit = value; }
		}

		public TextAnchor alignment
		{
			get { return m_Alignment; }
			set { m_Alignment = value; }
		}

		public bool alignByGeometry
		{
			get { return m_AlignByGeometry; }
			set { m_AlignByGeometry = value; }
		}

		public bool supportRichText
		{
			get { return m_RichText; }
			set { m_RichText = value; }
		}

		public HorizontalWrapMode horizontalOverflow
		{
			get { return m_HorizontalOverflow; }
			set { m_HorizontalOverflow = value; }
		}

		public VerticalWrapMode verticalOverflow
		{
			get { return m_VerticalOverflow; }
			set { m_VerticalOverflow = value; }
		}

		public float lineSpacing
		{
			get { return m_LineSpacing; }
			set { m_LineSpacing = value; }
		}

		/// <summary>Width of the text on unwrapped lines.</summary>
		public virtual float preferredWidth
		{
			// font and fontStyle do not enter this estimate, though in Unity the real font and
			// style change the measured size.
			get { return TextMeasure.Measure(m_Text, m_FontSize, m_LineSpacing, m_RichText, 0f).x; }
		}

		/// <summary>Height of the text wrapped at the current width (when it wraps).</summary>
		public virtual float preferredHeight
		{
			get
			{
				float wrap = m_HorizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.rect.width : 0f;
				return TextMeasure.Measure(m_Text, m_FontSize, m_LineSpacing, m_RichText, wrap).y;
			}
		}
	}
}

// Stand-in for RTLTMPro.RTLTextMeshPro (RTL TextMeshPro package): a TextMeshProUGUI for right-to-left
// languages. The text is kept as given (no glyph shaping or reordering is done, since nothing is drawn).
using TMPro;

namespace RTLTMPro
{
	public class RTLTextMeshPro : TextMeshProUGUI
	{
		protected RTLTextMeshPro()
		{
		}
	}
}

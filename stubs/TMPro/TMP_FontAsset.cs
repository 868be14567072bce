// Stand-in for TMPro.TMP_Asset and TMP_FontAsset (TextMeshPro package): a font asset is a blank
// ScriptableObject-like asset; no glyphs exist.
using UnityEngine;

namespace TMPro
{
	public abstract class TMP_Asset : ScriptableObject
	{
	}

	public class TMP_FontAsset : TMP_Asset
	{
	}
}

// Stand-in for the TextMeshPro enums (TextMeshPro package): FontStyles, TextAlignmentOptions,
// TextOverflowModes and TextureMappingOptions with the package's values.
using System;

namespace TMPro
{
	[Flags]
	public enum FontStyles
	{
		Normal = 0x0
	}

	public enum TextAlignmentOptions
	{
		TopLeft = 257
	}

	public enum TextOverflowModes
	{
		Overflow = 0
	}

	public enum TextureMappingOptions
	{
		Character = 0
	}
}

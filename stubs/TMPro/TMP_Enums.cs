// Stand-in for the TextMeshPro enums (TextMeshPro package): FontStyles, TextAlignmentOptions,
// TextOverflowModes and TextureMappingOptions with the package's values.
using System;

namespace TMPro
{
	[Flags]
	public enum FontStyles
	{
		Normal = 0x0,
		Bold = 0x1,
		Italic = 0x2,
		Underline = 0x4,
		LowerCase = 0x8,
		UpperCase = 0x10,
		SmallCaps = 0x20,
		Strikethrough = 0x40,
		Superscript = 0x80,
		Subscript = 0x100,
		Highlight = 0x200
	}

	public enum TextAlignmentOptions
	{
		TopLeft = 257,
		Top = 258,
		TopRight = 260,
		TopJustified = 264,
		Left = 513,
		Center = 514,
		Right = 516,
		Justified = 520,
		BottomLeft = 1025,
		Bottom = 1026,
		BottomRight = 1028,
		BottomJustified = 1032,
		BaselineLeft = 2049,
		Baseline = 2050,
		BaselineRight = 2052,
		MidlineLeft = 4097,
		Midline = 4098,
		MidlineRight = 4100,
		CaplineLeft = 8193,
		Capline = 8194,
		CaplineRight = 8196,
		Converted = 65535
	}

	public enum TextOverflowModes
	{
		Overflow = 0,
		Ellipsis = 1,
		Masking = 2,
		Truncate = 3,
		ScrollRect = 4,
		Page = 5,
		Linked = 6
	}

	public enum TextureMappingOptions
	{
		Character = 0,
		Line = 1,
		Paragraph = 2,
		MatchAspect = 3
	}
}

namespace if_struct
{
	/// <summary>
	/// 名前空間 if_struct を存在させるための型(using if_struct; だけで参照されている)
	/// </summary>
	internal static class IfStructNamespace
	{
	}
}

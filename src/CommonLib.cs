namespace CommonLib
{
	/// <summary>
	/// 名前空間 CommonLib を存在させるための型(using CommonLib; だけで参照されている)
	/// </summary>
	internal static class CommonLibNamespace
	{
	}
}

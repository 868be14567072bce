namespace Constant
{
	/// <summary>
	/// byteで保存するON/OFFフラグの値(セーブデータ用)
	/// (byte)C_BOOL.TRUE と 0/1 のフラグを比較する
	/// </summary>
	public enum C_BOOL
	{
		FALSE	= 0,
		TRUE	= 1,
	}
}

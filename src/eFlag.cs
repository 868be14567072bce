/// <summary>
/// ON/OFFフラグの値(セーブデータ用)
/// (int)eFlag.ON は定数なので byte のフィールドにもそのまま入る
/// </summary>
public enum eFlag
{
	OFF	= 0,
	ON	= 1,
}

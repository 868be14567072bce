/// <summary>
/// ステージのクリア状態(U_STAGE.IS_CLEAR と比較する)
/// </summary>
public enum E_CLEAR
{
	NO	= 0,	// 未クリア
	YES	= 1,	// クリア済み
}

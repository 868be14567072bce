/*
 * Plays the tab animation for a chosen tab and marks tabs whose category is cleared. init triggers
 * the start tab, then checks clear state in normal or SP mode. changeTab only retriggers the
 * animation. pause and unpause freeze and resume the animator by setting its speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_StageTabController : MonoBehaviour
{
	// タブ種類
	public static readonly int TAB_MIKU		= Animator.StringToHash( "Tab_Miku" );
	public static readonly int TAB_RIN		= Animator.StringToHash( "Tab_Rin" );
	public static readonly int TAB_LEN		= Animator.StringToHash( "Tab_Len" );
	public static readonly int TAB_LUKA		= Animator.StringToHash( "Tab_Luka" );
	public static readonly int TAB_MEIKO	= Animator.StringToHash( "Tab_Meiko" );
	public static readonly int TAB_KAITO	= Animator.StringToHash( "Tab_Kaito" );
	public static readonly int TAB_OTHER	= Animator.StringToHash( "Tab_Other" );

	[SerializeField]
	private Animator animator;		// アニメーター
	[SerializeField]
	private PS_StageTabIcon[]	icons;		// タブのアイコンクラス


	//----------
	/// <summary>
	/// タブ変更処理
	/// </summary>
	//----------
	private void _changeTabAnim( int tab )
	{
		// Tab numbers 0–6 map to the seven triggers; any other number sets no trigger.
		switch( tab )
		{
		default:
			// 不正な番号なら処理しない
			break;
		case 0:
			animator.SetTrigger( TAB_MIKU );
			break;
		case 1:
			animator.SetTrigger( TAB_RIN );
			break;
		case 2:
			animator.SetTrigger( TAB_LEN );
			break;
		case 3:
			animator.SetTrigger( TAB_LUKA );
			break;
		case 4:
			animator.SetTrigger( TAB_MEIKO );
			break;
		case 5:
			animator.SetTrigger( TAB_KAITO );
			break;
		case 6:
			animator.SetTrigger( TAB_OTHER );
			break;
		}
	}

	//----------
	/// <summary>
	/// タブのクリア済みの確認
	/// </summary>
	//----------
	private void _checkCompTab()
	{
		/***************************/
		// Stage選択 Charamode  //
		/***************************/
		for( GameDef.E_CHARA chara = GameDef.E_CHARA.MIKU; chara <= GameDef.E_CHARA.OTHER; chara++ )
		{

			// True means the category is cleared; only cleared categories get the completion icon.
			bool notClear = Singleton<GameData>.Instance.StageData.isClearNormal( chara );

			if( notClear == false )
				continue;

			// Icons are indexed one below the enum value, so icons[0] belongs to the category
			// whose value is 1.
			int index = (int)chara - 1;
			icons[index].setCompIcon();
		}
	}

	//----------
	/// <summary>
	/// SPタブのクリア済みの確認
	/// </summary>
	//----------
	private void _checkCompTabSp()
	{
		/***************************/
		// StageSP選択 Charamode  //
		/***************************/
		for( GameDef.E_CHARA chara = GameDef.E_CHARA.MIKU; chara <= GameDef.E_CHARA.OTHER_2; chara++ )
		{
			// SP mode runs up to OTHER_2, so the icons array must reach that category's index as
			// well.
			bool notClear = Singleton<GameData>.Instance.StageData.isClearSp( chara );

			if( notClear == false )
				continue;

			int index = (int)chara - 1;
			icons[index].setCompIcon();
		}
	}

	//----------
	/// <summary>
	/// 初期化
	/// </summary>
	//----------
	public void init( int startTab, bool isSp = false )
	{
		// 開始アニメーションを再生
		_changeTabAnim( startTab );

		// クリア済み確認
		if( isSp )
			_checkCompTabSp();
		else
			_checkCompTab();
	}

	//----------
	/// <summary>
	/// タブ変更
	/// </summary>
	//----------
	public void changeTab( int tab )
	{
		_changeTabAnim( tab );
	}

	//----------
	/// <summary>
	/// 一時停止
	/// </summary>
	//----------
	public void pause()
	{
		// Speed 0 halts all animator playback, including pending tab transitions; unpause restores
		// speed 1.
		animator.speed = 0;
	}

	//----------
	/// <summary>
	/// 一時停止解除
	/// </summary>
	//----------
	public void unpause()
	{
		animator.speed = 1;
	}
}

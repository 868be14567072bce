/*
 * Shows one background per stage category and starts the scene's opening animation; setBg disables
 * images from index 1 up, then enables the one at the category's index, and the loop leaves index
 * 0 untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_StageListBg : MonoBehaviour
{
	public static readonly int OPEN = Animator.StringToHash( "Open" );

	[EnumIndex(typeof(GameDef.E_STAGE))]
	[SerializeField]
	public Image[]		imgBg;			// キャラ毎のBG

	[SerializeField]
	private	Animator	animator;		// ステージ選択シーンのアニメ

	//----------
	/// <summary>
	/// キャラに応じたステージ選択画面背景を表示する
	/// </summary>
	//----------
	public void setBg( GameDef.E_STAGE stage )
	{
		// 背景を非表示にしてから指定ステージの背景を表示する
		for( int i = 1, cnt = imgBg.Length; i < cnt; i++ )
			imgBg[i].enabled = false;

		imgBg[(int)stage].enabled = true;
	}

	//----------
	/// <summary>
	/// キャラ画像のシーン開始アニメーション開始
	/// </summary>
	//----------
	public void startSceneAnim()
	{
		animator.SetTrigger( OPEN );
	}
}

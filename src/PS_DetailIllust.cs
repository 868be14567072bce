/*
 * Runs the illustration detail popup. displayIllust loads the illustration by key, records the key
 * for later release and sets the artist credit. For special illustrations it also fetches a dot
 * sprite and shows the button that switches views through showDot and hiddenDot. hiddenIllust
 * plays the out animation and resumes the gallery scroll, and releaseIllust frees every recorded
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class PS_DetailIllust : MonoBehaviour
{
	[SerializeField]
	private CP_DrawStyle		drawStyle = null;

	[SerializeField]
	private Image				imgIllust = null;

	[SerializeField]
	private GameObject			goIllustDot = null;

	[SerializeField]
	private Image				imgIllustDot = null;

	[SerializeField]
	private TextMeshProUGUI		txtWritter = null;

	[SerializeField]
	private TextMeshProUGUI		txtChangeIllustType = null;

	[SerializeField]
	private GameObject			goDotChangeBtn = null;

	[SerializeField]
	private PS_BtnGuideController	guideController = null;


	/// <summary>
	/// Gets one entry per displayIllust call, so a key shown twice is also released twice.
	/// releaseIllust clears the list but keeps it for reuse.
	/// </summary>
	private List<string> illustKeyList = null;

	/*詳細表示中か*/
	public bool IsOpen { get; private set; } = false;

	/*スペシャル立ち絵か*/
	public bool IsSp { get; private set; } = false;

	/*スペシャル立ち絵の時、立ち絵を表示中か*/
	public bool IsShowDot { get; private set; } = false;


	/*切り替えボタンテキスト切り替え処理*/
	private void _switchingIllustTypeTxt( bool isDotIllust )
	{
		string langText = isDotIllust ? Singleton<GameData>.Instance.getLabel("GALLERY_DOT") : Singleton<GameData>.Instance.getLabel("GALLERY_ILLUST");
		txtChangeIllustType.GetComponent<CP_LanguageText>().updateText( langText );
	}


	/*初期化処理*/
	public void init()
	{
		//表示ポップアップ遷移時のイベント登録
		drawStyle.setEvent( (() =>
		{
			guideController.IsPlayAnim	= true;

			IsOpen = true;
		}),
		(() =>
		{
			IsOpen = false;
		}));

		//非アクティブに
		drawStyle.hide();
		guideController.init();

		if( null == illustKeyList )
		{
			illustKeyList = new List<string>(42);
		}
	}


	/*更新処理*/
	public void update()
	{
		guideController.update();
	}


	/*詳細表示開始処理*/
	public void displayIllust( string key, bool isSp )
	{
		this.IsSp = isSp;

		illustKeyList.Add( key );
		// The key is recorded before loading so that releaseIllust covers it; getData reads the
		// sprite straight after the load call.
		SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>( key );

		//リソース取得
		Sprite sp = SingletonMono<GS_AddressablesMng>.Instance.getData( key ) as Sprite;
		imgIllust.enabled = true;
		imgIllust.sprite = sp;

		//おどみスペシャルのとき、立ち絵画像を取得
		if( true == IsSp )
		{
			UnityEngine.U2D.SpriteAtlas dotAtlas = SingletonMono<GS_AddressablesMng>.Instance.getData( "PuzzleIcon_Sp" ) as UnityEngine.U2D.SpriteAtlas;
			// The dot sprite name is I_ plus the text between the first and second underscores, so
			// key Illust_07 gives I_07. A key without an underscore makes the index throw.
			imgIllustDot.sprite = GX_Sprite.getSprite( dotAtlas, "I_" + key.Split( '_' )[1] );
		}

		//立ち絵表示をオフに
		IsShowDot = false;
		goIllustDot.SetActive( false );
		// Every display starts on the illustration view, so the toggle label offers the dot view;
		// showDot and hiddenDot switch the label back and forth.
		_switchingIllustTypeTxt( true );

		//ドット絵切り替えボタンの表示/非表示
		goDotChangeBtn.SetActive( IsSp );

		//原作者表示テキストを変更
		txtWritter.SetText( "Art by " + Singleton<GameData>.Instance.IllustTable.getWritter( key ), true );

		//背景スクロールを停止
		SingletonMono<PS_GalleryMng>.Instance.setScrollBgPause( true );
		drawStyle.startActIn();
	}


	/*詳細表示停止処理*/
	public void hiddenIllust()
	{
		//キャンセルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail = false;
		//ガイドアニメーション停止
		guideController.IsPlayAnim = false;

		SingletonMono<PS_GalleryMng>.Instance.setScrollBgPause( false );
		drawStyle.startActOut();
	}


	/*ドット絵表示処理*/
	public void showDot()
	{
		//スペシャル立ち絵じゃない場合処理を行わない
		if( false == IsSp )
		{
			// Both toggles do nothing for non-special illustrations, which matches displayIllust
			// hiding the toggle button in that case.
			return;
		}

		//決定SEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Enter", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		IsShowDot = true;
		goIllustDot.SetActive( true );
		//切り替えボタンテキストを変更
		_switchingIllustTypeTxt( false );
	}


	/*ドット絵非表示処理*/
	public void hiddenDot()
	{
		//スペシャル立ち絵じゃない場合処理を行わない
		if( false == IsSp )
		{
			return;
		}

		//キャンセルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		IsShowDot = false;
		goIllustDot.SetActive( false );
		//切り替えボタンテキストを変更
		_switchingIllustTypeTxt( true );
	}


	/*立ち絵リソース解放*/
	public void releaseIllust()
	{
		if( null == illustKeyList )
		{
			return;
		}

		// Both sprites are unassigned before the loop releases the loaded keys.
		imgIllust.sprite        = null;
		imgIllustDot.sprite     = null;

		//常駐・ロードリソースのキー削除
		for( int i = 0, end = illustKeyList.Count; i < end; ++i )
		{
			string key = illustKeyList[i];
			SingletonMono<GS_AddressablesMng>.Instance.release( key );
		}

		illustKeyList.Clear();
	}
}

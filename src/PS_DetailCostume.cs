using UnityEngine;

/// <summary>
/// Detail popup for one costume, showing it worn by one character at a time with a row of character
/// tabs.
/// </summary>
public class PS_DetailCostume : MonoBehaviour
{
	[SerializeField]
	private CP_DrawStyle			drawStyle = null;

	[SerializeField]
	private PS_CostumePreview		preview = null;

	/// <summary>
	/// Character tabs in E_CHARA order from MIKU, so tab number n is character n.
	/// </summary>
	[SerializeField]
	private PS_TabController		tabController = null;

	[SerializeField]
	private PS_BtnGuideController	btnGuideController = null;


	private string cosId = "";

	/// <summary>
	/// Character wearing the costume; it runs from MIKU to KAITO and is kept between displays.
	/// </summary>
	private GameDef.E_CHARA currentChara = GameDef.E_CHARA.NONE;

	/// <summary>
	/// Character whose model the preview holds now; NONE while no model is taken from the pool.
	/// </summary>
	private GameDef.E_CHARA previewChara = GameDef.E_CHARA.NONE;


	/*プレビュー用衣装データ生成処理*/
	private U_CHARA _createPreviewData()
	{
		// The costume goes into its own slot; the other slot stays "", which the costume falls back
		// to the character's default for.
		if( cosId.Contains( "Head" ) )
		{
			return new U_CHARA( currentChara.ToString(), cosId, "" );
		}

		return new U_CHARA( currentChara.ToString(), "", cosId );
	}


	/*プレビュー更新処理*/
	private void _updatePreview()
	{
		// The model is only taken again when the character changed, so paging through costumes
		// keeps the same model.
		if( previewChara != currentChara )
		{
			preview.changePreviewChara( currentChara );
			previewChara = currentChara;
		}

		preview.changePreviewCostume( _createPreviewData() );

		tabController.changeTab( (int)currentChara );
	}


	/*プレビューキャラ解放処理*/
	private void _releasePreviewChara()
	{
		if( GameDef.E_CHARA.NONE == previewChara )
		{
			return;
		}

		// The model goes back to the pool before the scene can unload, since the pool keeps it.
		preview.releaseChara();
		previewChara = GameDef.E_CHARA.NONE;
	}


	/*初期化処理*/
	public void init()
	{
		//表示ポップアップ遷移時のイベント登録
		drawStyle.setEvent( (() =>
		{
			btnGuideController.IsPlayAnim	= true;

			IsOpen = true;
		}),
		(() =>
		{
			IsOpen = false;

			_releasePreviewChara();
		}));

		//非アクティブに
		drawStyle.hide();
		btnGuideController.init();

		// Both costume pages may share this detail; the render texture is made only once.
		if( null == preview.RenderTex )
		{
			preview.init();
		}

		if( GameDef.E_CHARA.NONE == currentChara )
		{
			currentChara = GameDef.E_CHARA.MIKU;
		}
	}


	/*更新処理*/
	public void update()
	{
		btnGuideController.update();
	}


	/*詳細表示中か*/
	public bool IsOpen { get; private set; } = false;


	/*詳細表示開始処理*/
	public void display( string cosId )
	{
		this.cosId = cosId;

		_updatePreview();

		SingletonMono<PS_GalleryMng>.Instance.setScrollBgPause( true );
		drawStyle.startActIn();
	}


	/*詳細表示停止処理*/
	public void hidden()
	{
		//キャンセルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );
		//ガイドアニメーション停止
		btnGuideController.IsPlayAnim = false;

		SingletonMono<PS_GalleryMng>.Instance.IsDisplayDetail = false;
		SingletonMono<PS_GalleryMng>.Instance.setScrollBgPause( false );
		// The model is released when the out animation ends, so it stays visible while it plays.
		drawStyle.startActOut();
	}


	/*キャラ変更処理(左)*/
	public void changeLeftChara()
	{
		if( false == IsOpen )
		{
			return;
		}

		currentChara = currentChara - 1;

		//キャラの端check
		if( currentChara < GameDef.E_CHARA.MIKU )
		{
			currentChara = GameDef.E_CHARA.KAITO;
		}

		//カーソルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		_updatePreview();
	}


	/*キャラ変更処理(右)*/
	public void changeRightChara()
	{
		if( false == IsOpen )
		{
			return;
		}

		currentChara = currentChara + 1;

		//キャラの端check
		if( currentChara > GameDef.E_CHARA.KAITO )
		{
			currentChara = GameDef.E_CHARA.MIKU;
		}

		//カーソルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		_updatePreview();
	}


	/*キャラ変更処理(指定)*/
	public void changeChara( GameDef.E_CHARA eChara )
	{
		// Tabs only work while the detail is shown, and the tab already shown does nothing.
		if( false == IsOpen || currentChara == eChara )
		{
			return;
		}

		currentChara = eChara;

		//カーソルSEを再生
		Singleton<GS_AudioMng>.Instance.playSE( "SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true );

		_updatePreview();
	}
}

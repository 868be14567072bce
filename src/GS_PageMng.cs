/*
 * Singleton that keeps a stack of pages ordered by nOrderId and swaps the single page instance
 * under goParent. changePage trims the stack and either starts LOAD at once or asks the current
 * page to hide and enters DELETE. update, called once per frame, destroys the old page once it
 * reports isEndComplete. It then instantiates the page at nPageIdx from the addressables manager
 * and hands it the stored parameters. setup must supply the parent before the first load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 Pageは常に破棄する。Sceneの上に保持される前提
 */

public class GS_PageMng : Singleton<GS_PageMng>
{
	// 画面パーツの状態遷移
	private enum E_PHASE
	{
		NONE,

		LOAD,
		DRAW_WAIT,	// Destroy待ち
		DRAW,

		DELETE,		// 表示削除して 次へ
	}
	
	// ページ単位のスタック
	public class PageInfo
	{
		public string sName;
		public int nOrderId;

		public PageInfo( string sName, int nOrderId )
		{
			this.sName = sName;
			this.nOrderId = nOrderId;
		}
	}

	private E_PHASE ePhase;
	private GameObject goParent; // 生成するページの親
	/// <summary>
	/// Index in listPage of the page to load; changePage always points it at the top.
	/// </summary>
	private int nPageIdx;

	private List<PageInfo> listPage;

	private Dictionary<string, object> dicPageParam;	// ページ毎の設定を渡す時はここに値を格納する

	public GameObject goPage;	// 生成するページ

	public GS_PageMng()
	{
		nPageIdx = 0;
		listPage = new List<PageInfo>();
	}
	
	~GS_PageMng()
	{
		listPage.Clear();
		listPage = null;
	}

	void _loadPage()
	{
		UnityEngine.Object obj;

		PageInfo page = listPage[nPageIdx];

		for( int _i=0; _i<listPage.Count; _i++ )
		{				
			Debug.Log("listPage : " + listPage[_i].sName );				
		}
		
		// ページロード
		SingletonMono<GS_AddressablesMng>.Instance.load(page.sName );
		// The asset is loaded, instantiated under goParent and released once the instance exists;
		// scale, size delta and position are reset so the page sits on the parent's anchors.
		obj = SingletonMono<GS_AddressablesMng>.Instance.getData( page.sName );
		goPage = UnityEngine.Object.Instantiate( obj, goParent.transform ) as GameObject;
		goPage.GetComponent<RectTransform>().localScale 			= Vector3.one;
		goPage.GetComponent<RectTransform>().sizeDelta 				= Vector2.zero;
		goPage.GetComponent<RectTransform>().anchoredPosition 		= Vector2.zero;
		
		// Parameters go in before drawParts and are cleared afterwards, so each set passed to
		// changePage reaches only one page.
		goPage.GetComponent<GS_PageBase>().setParam( dicPageParam );
		
		goPage.GetComponent<GS_PageBase>().drawParts();
		
		SingletonMono<GS_AddressablesMng>.Instance.release(page.sName );
		
		
		dicPageParam = null;

	}
	
	public void init()
	{
	}

	public void setup( GameObject goParent )
	{
		this.goParent = goParent;
	}

	public void release()
	{
		ePhase = E_PHASE.NONE;
		goPage = null;
	}

	public void update()
	{
		switch( ePhase )
		{
		case E_PHASE.NONE:
			break;
		case E_PHASE.LOAD :
			_loadPage();
			ePhase = E_PHASE.DRAW_WAIT;
			break;
		case E_PHASE.DRAW_WAIT :
			// DRAW_WAIT lasts one update before DRAW, which update leaves idle until the next
			// changePage.
			ePhase = E_PHASE.DRAW;
			break;
		case E_PHASE.DELETE :
			// Waits until the outgoing page is back in NONE before it destroys the page and loads
			// listPage[nPageIdx].
			if( goPage.GetComponent<GS_PageBase>().isEndComplete() )
			{
				UnityEngine.Object.Destroy( goPage );
				ePhase = E_PHASE.LOAD;
			}
			break;
		}
	}

	public void changePage( PageInfo page, Dictionary<string, object> dicParam = null )
	{
		dicPageParam = dicParam;

		int nSize =listPage.Count;
		int i;
		// Drops the first entry whose order id is >= the new one and everything after it, so ids
		// stay ascending and an equal id replaces its page: ids 1,3,5 plus a new 3 give 1,3.
		for( i = 0; i < nSize; i++ )
		{
			if( page.nOrderId <= listPage[i].nOrderId )
			{
				listPage.RemoveRange( i, listPage.Count - i );
				break;
			}
		}
		listPage.Add( page );

		nPageIdx = listPage.Count-1;
		
		
		string sLog = "";
		for( i = 0; i < listPage.Count; i++ )
		{				
			if( 0 < i )
			{
				sLog += " > ";
			}
			sLog += string.Format( "{0}({1})", listPage[i].sName, listPage[i].nOrderId );
		}
		Debug.Log( sLog );

		
		// 初回起動はロードから始める
		if( goPage )
		{
			// hideParts acts only while the current page is in DRAW.
			goPage.GetComponent<GS_PageBase>().hideParts();
			ePhase = E_PHASE.DELETE;
		}
		else
		{
			ePhase = E_PHASE.LOAD;
		}
	}
	public void prevPage( Dictionary<string, object> dicParam = null)
	{
		if( listPage.Count == 0 )
		{
			return;
		}
		// With one entry the same page is reloaded; otherwise the entry below the top is passed,
		// and changePage truncates the stack back to it.
		if( listPage.Count < 2 )
		{
			changePage( listPage[0], dicParam );
		}
		else
		{
			changePage( listPage[listPage.Count - 2], dicParam );
		}
	}

	public GameObject getCurrentPage()
	{
		// Unity's bool test treats a destroyed object as missing, so a destroyed page returns
		// null.
		if( !goPage )
		{
			return null;
		}
		return goPage;
	}
}

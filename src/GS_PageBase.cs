/*
 * Base component for a UI page that registers its CP_DrawStyle children as parts, hides them at
 * Start, and tracks a phase. drawParts and hideParts only request a move from NONE to ACT_IN or
 * from DRAW to ACT_OUT. The protected updateActIn and updateActOut start the parts' animations and
 * move the phase on to DRAW or HIDE. drawNatural and hideNatural skip the animations. GS_PageMng
 * polls isEndComplete, which is true only in NONE.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets.ResourceLocators;


public class GS_PageBase : MonoBehaviour 
{
	protected enum E_PHASE
	{
		NONE,
		SETUP,

		ACT_IN,
		DRAW,
		ACT_OUT,
		HIDE,
	}

	protected E_PHASE ePhase;
	protected List<GameObject> listUiParts;

	public string keyName
	{
		// The runtime class name is used, so Awake renames the object to its subclass name and
		// Start then looks it up by that name.
		get { return this.GetType().Name; }
	}

	protected virtual void Awake()
	{
		listUiParts = new List<GameObject>();
		name = keyName;
	}

	protected virtual void Start()
	{
		// Each visited object that is active and carries CP_DrawStyle becomes a part and is
		// deactivated, so parts stay hidden until they are drawn.
		GS_Utility.actAllGameObject( GameObject.Find( keyName ), ( go ) => 
		{
			if( !go.activeInHierarchy )
			{
				return;
			}

			if( !go.GetComponent<CP_DrawStyle>() )
			{
				return;
			}

			addParts( go );
			go.SetActive( false );
		}, true );
	}

	void OnDestroy()
	{
	}

	protected void addParts( GameObject goParts )
	{
		if( listUiParts == null )
		{
			return;
		}
		listUiParts.Add( goParts );
	}

	protected void updateActIn()
	{
		if( listUiParts != null )
		{
			for( int i = 0; i < listUiParts.Count; i++ )
			{
				listUiParts[i].GetComponent<CP_DrawStyle>().startActIn();
			}
		}
		ePhase = E_PHASE.DRAW;
	}
	protected void updateActOut()
	{
		if( listUiParts != null )
		{
			// Runs in reverse and skips destroyed entries before it starts each part's exit
			// animation.
			for( int i = listUiParts.Count - 1; 0 <= i; i-- )
			{
				if( listUiParts[i] == null )
				{
					continue;
				}
				listUiParts[i].GetComponent<CP_DrawStyle>().startActOut();
			}
		}
		ePhase = E_PHASE.HIDE;
	}

	// パーツを押した時の設定パターンはここに記載しましょう
	public virtual void onClickEscape()
		{}

	// いろんなページに対応できるようにわざとObject型にしています。
	public virtual void setParam( Dictionary<string, object > dicParam )
		{}

	public void drawParts()
	{
		// Only a page still in NONE can begin showing; later calls are ignored.
		if( ePhase != E_PHASE.NONE )
		{
			return;
		}

		ePhase = E_PHASE.ACT_IN;
	}
	public virtual void hideParts()
	{
		// A hide request counts only while the page is fully drawn.
		if( ePhase != E_PHASE.DRAW )
		{
			return;
		}

		ePhase = E_PHASE.ACT_OUT;
	}

	public void drawNatural()
	{
		if( listUiParts == null )
		{
			return;
		}
		for( int i = 0; i < listUiParts.Count; i++ )
		{
			listUiParts[i].GetComponent<CP_DrawStyle>().draw();
		}
		ePhase = E_PHASE.DRAW;
	}

	public void hideNatural()
	{
		if( listUiParts == null )
		{
			return;
		}
		for( int i = 0; i < listUiParts.Count; i++ )
		{
			listUiParts[i].GetComponent<CP_DrawStyle>().hide();
		}
		ePhase = E_PHASE.HIDE;
	}

	public bool isEndComplete()
	{
		return ePhase == E_PHASE.NONE;
	}

	public bool isPartsAnimComplete()
	{
		if( listUiParts == null )
		{
			return true;
		}
		// Missing or inactive parts are ignored; the method returns false as soon as any active
		// part reports a running animation.
		foreach( var go in listUiParts )
		{
			if( go == null )
			{
				continue;
			}

			if( !go.activeInHierarchy )
			{
				continue;
			}
			if( go.GetComponent<CP_DrawStyle>().isDrawAnim() )
			{
				return false;
			}
		}
		return true;
	}

	public bool isDraw()
	{
		return ePhase == E_PHASE.DRAW;
	}
}

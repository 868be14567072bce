/*
 * Base component for a window: it holds entry, previous and next ids, click sound names, click and
 * close callbacks, and an escape flag, plus virtual hooks for parameters, escape, per-frame update
 * and show/hide. drawStart and hideStart pass the show and hide animations to the object's
 * CP_DrawStyle.
 */
using System.Collections.Generic;
using UnityEngine;

// WindowMngを使いたい場合は、これを継承したものを作ってください

public class GS_WindowBase : MonoBehaviour
{
	protected int nEntryId;
	protected int nPrevId;
	public string sSeRightClick, sSeLeftClick, sSeCenterClick, sSeCloseClick; // セットして使ってください
	public bool bEnableEscape;

	public GS_WindowMng.OnButtonClick onRightClick;
	public GS_WindowMng.OnButtonClick onLeftClick;
	public GS_WindowMng.OnButtonClick onCenterClick;
	public GS_WindowMng.OnButtonClick onCloseClick;
	public GS_WindowMng.OnCloseWindow onCloseWindow;


	public int NextId
	{
		get;set;
	}

	void Awake()
	{
	}
	
	// Start is called before the first frame update
	void Start()
	{
		
	}

    // Update is called once per frame
    void Update()
    {
        
    }

	void OnDestroy()
	{
	}

	/// <summary>
	/// Clears the sound names, enables escape and deactivates the object so the window stays hidden
	/// until drawn; the next id defaults to 0.
	/// </summary>
	public void setup( int nEntryId, int nPrevId, int nNextId = 0 )
	{
		this.nEntryId = nEntryId;
		this.nPrevId = nPrevId;
		NextId = nNextId;

		sSeRightClick = "";
		sSeLeftClick = "";
		sSeCenterClick = "";
		sSeCloseClick = "";

		bEnableEscape = true;

		gameObject.SetActive( false );
	}

	public int getPrevWindowId()
	{
		return nPrevId;
	}

	public virtual void setParam( Dictionary<string, string> dicParam )
	{

	}

	public virtual void onClickEscape()
		{}

	public virtual void update()
		{}
	
	public virtual void drawStart()
	{
		GetComponent<CP_DrawStyle>().startActIn();        // 開始の演出
	}
	
	public virtual void hideStart()
	{
		// Starts the exit animation on the same CP_DrawStyle that drawStart uses.
		GetComponent<CP_DrawStyle>().startActOut();
	}
}

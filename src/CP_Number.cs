/*
 * Draws a number string as a row of sprite images from a named atlas, one pooled child Image per
 * character, and can count to a new value over time. setup_resource_atlas stores layout options
 * and registers the atlas with GX_Sprite, moving ePhase to DRAW. _update builds images only from
 * DRAW onward, so a value set earlier is stored and drawn later. setNum formats a value into sNum
 * and redraws, and animNum runs a coroutine that feeds interpolated integers back through setNum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class CP_Number : MonoBehaviour
{
    public enum E_ALIGNMENT
    {
        L_U,    U,  R_U,
        L,      C,  R,
        L_D,    D,  R_D,
    }
    public enum E_PACK
    {
        STUFF,
        EQUALITY,
    }

    private enum E_STATE
    {
        NONE,
        INIT,
        LOAD,
        DRAW,
        ANIM,
        TEXT,
    }

    E_STATE ePhase;

    public bool bLoading;

    public string sNum;
    private string sNumBuf;

    public E_ALIGNMENT eAlignment;
    public bool bComma;
    public int nDigitNum;
    public int nMargin;
    public E_PACK ePack;
    public float fMargin;

    private List<GameObject> goNum;
    /// <summary>
    /// A sprite name is the prefix sSpName, an underscore, then the digit or a one-letter code for
    /// a symbol.
    /// </summary>
    private const string SP_NAME_FORMAT = "{0}_{1}";

    private string sSpName;
    private string sAssetName;

    void Awake()
    {
        // Also called from setup_resource_atlas, so this guard stops a second call from wiping
        // sNum and the image pool.
        if (E_STATE.NONE != ePhase)
            return;

        ePhase = E_STATE.INIT;
        sNum = "";
        sNumBuf = "";
        fAnimTime = ANIM_TIME;

        goNum = new List<GameObject>();
    }

    void _loadImage(string sKey, AssetBundle assetBundle)
    {
        // null == this is true once the component has been destroyed, because Unity's equality
        // treats destroyed objects as null.
        if (null == assetBundle || null == this)
        {
            Debug.Log("ASSET BUNDLE NULL ERROR : " + sKey);
            return;
        }

        ePhase = E_STATE.DRAW;

        _update();
    }
    void _update()
    {
        // Before the atlas is ready, the value stays stored in sNum and the first draw after
        // reaching DRAW shows it.
        if (ePhase < E_STATE.DRAW)
            return;

        if ("" == sNum)
        {
            gameObject.SetActive(false);
            return;
        }

        int nLength;
        float fW = 0.0f;
        float fHalf = 0.0f;

        nLength = sNum.Length;
        Vector3 vecPos = new Vector3();
        Vector2 vecPivot = new Vector2();

        GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

        // Width of the sprite for 0, used as the fixed digit cell width in EQUALITY packing.
        int nWidth = (int)Singleton<GX_Sprite>.Instance.getSprite(sAssetName, string.Format(SP_NAME_FORMAT, sSpName, 0)).rect.width;

        gameObject.SetActive(true);

        int i;
        // Characters are walked from last to first, so glyphs are placed leftward from x 0 and the
        // rightmost character is goNum[0].
        for (i = 0; i < nLength; i++)
        {
            string sNum = this.sNum.Substring(this.sNum.Length - i - 1, 1);

            // The pool only grows; images beyond the current length are hidden below, not
            // destroyed.
            if (goNum.Count <= i)
            {
                goNum.Add(GX_ugUtility.createImage(i.ToString(), gameObject, null));
                goNum[i].GetComponent<Image>().raycastTarget = false;
            }
            if ("-" == sNum)
            {
                sNum = "m";

                goNum[i].GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite(sAssetName, string.Format(SP_NAME_FORMAT, sSpName, sNum));
                goNum[i].GetComponent<Image>().SetNativeSize();

                fHalf = goNum[i].GetComponent<RectTransform>().sizeDelta.x * 0.5f;
            }
            else if ("+" == sNum)
            {
                sNum = "+";

                goNum[i].GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite(sAssetName, string.Format(SP_NAME_FORMAT, sSpName, sNum));
                goNum[i].GetComponent<Image>().SetNativeSize();

                fHalf = goNum[i].GetComponent<RectTransform>().sizeDelta.x * 0.5f;
            }
            else if ("." == sNum)
            {
                sNum = "p";

                goNum[i].GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite(sAssetName, string.Format(SP_NAME_FORMAT, sSpName, sNum));
                goNum[i].GetComponent<Image>().SetNativeSize();

                fHalf = goNum[i].GetComponent<RectTransform>().sizeDelta.x * 0.5f;
            }
            else if ("," == sNum)
            {
                sNum = "c";

                goNum[i].GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite(sAssetName, string.Format(SP_NAME_FORMAT, sSpName, sNum));
                goNum[i].GetComponent<Image>().SetNativeSize();

                fHalf = goNum[i].GetComponent<RectTransform>().sizeDelta.x * 0.5f;
            }
            else
            {
                // Any other non-digit character is skipped and takes no space.
                if (false == int.TryParse(sNum, out int nDigit))
                    continue;

                goNum[i].GetComponent<Image>().sprite = Singleton<GX_Sprite>.Instance.getSprite(sAssetName, string.Format(SP_NAME_FORMAT, sSpName, sNum));
                goNum[i].GetComponent<Image>().SetNativeSize();

                // STUFF uses each digit sprite's own width, while EQUALITY gives every digit the
                // width of 0 so the digits line up in columns. Symbols always use their own width.
                fHalf = ((E_PACK.STUFF == ePack ? goNum[i].GetComponent<RectTransform>().sizeDelta.x : nWidth) * 0.5f);
            }

            // Each glyph is centred half its width left of the running edge, then the edge moves
            // the other half. For example, with fMargin 0 and two 20-wide digits the centres are
            // at -10 and -30 and fW is 40; the shift below by 20 moves them to 10 and -10.
            vecPos.x = vecPos.x - fHalf;

            goNum[i].transform.localPosition = vecPos;
            goNum[i].SetActive(true);

            vecPos.x = vecPos.x - fHalf;

            fW += (fHalf * 2 + fMargin);
        }
        nLength = i;

        if (i <= goNum.Count)
            for (; i < goNum.Count; i++)
                goNum[i].SetActive(false);


        vecPos.x = fW * 0.5f;

        for (i = 0; i < nLength; i++)
            goNum[i].transform.localPosition += vecPos;

        {
            vecPos.x = fW;
            vecPos.y = goNum[0].GetComponent<RectTransform>().sizeDelta.y;
            GetComponent<RectTransform>().sizeDelta = vecPos;
        }
        switch (eAlignment)
        {
        case E_ALIGNMENT.L_U:
        case E_ALIGNMENT.L:
        case E_ALIGNMENT.L_D:
            vecPivot.x = 0.0f;
            break;
        case E_ALIGNMENT.U:
        case E_ALIGNMENT.C:
        case E_ALIGNMENT.D:
            vecPivot.x = 0.5f;
            break;
        case E_ALIGNMENT.R_U:
        case E_ALIGNMENT.R:
        case E_ALIGNMENT.R_D:
            vecPivot.x = 1.0f;
            break;
        }

        switch (eAlignment)
        {
        case E_ALIGNMENT.L_D:
        case E_ALIGNMENT.D:
        case E_ALIGNMENT.R_D:
            vecPivot.y = 0.0f;
            break;

        case E_ALIGNMENT.L:
        case E_ALIGNMENT.C:
        case E_ALIGNMENT.R:
            vecPivot.y = 0.5f;
            break;

        case E_ALIGNMENT.L_U:
        case E_ALIGNMENT.U:
        case E_ALIGNMENT.R_U:
            vecPivot.y = 1.0f;
            break;
        }

        GetComponent<RectTransform>().pivot = vecPivot;

        sNumBuf = sNum;
    }

    #region Counter
    private bool bCountAnimation;

    private float fAnimStartTime;
    private float fAnimTime;

    private int nCounter;
    private int nStartNum;
    private int nEndNum;

    private const float ANIM_TIME = 0.3f;

    /// <summary>
    /// Start, end and duration are read from fields every frame, so an animNum call during a run
    /// retargets this coroutine. Mathf.Lerp clamps the ratio. For example, 0 to 100 over 0.3 s
    /// shows 50 at 0.15 s and ends on exactly 100, then the phase returns to DRAW.
    /// </summary>
    private IEnumerator _updateCounter()
    {
        while (true)
        {
            float fRatio = (Time.time - fAnimStartTime) / fAnimTime;

            int nTemp = (int)Mathf.Lerp(nStartNum, nEndNum, fRatio);

            if (1 <= fRatio)
            {
                sNum = nEndNum.ToString();
                setNum(nTemp);
                ePhase = E_STATE.DRAW;

                break;
            }
            else
                setNum(nTemp);

            yield return null;
        }
    }
    #endregion
    public void setup_resource_atlas(string sSpName, string sAssetName,
        E_ALIGNMENT eAlignment, bool bComma, int nDigitNum, E_PACK ePack, float fMargin)
    {
        // Runs once; from LOAD onward, further calls and their options are ignored.
        if (E_STATE.LOAD <= ePhase)
            return;

        Awake();

        this.eAlignment = eAlignment;
        this.bComma = bComma;
        this.nDigitNum = nDigitNum;
        this.ePack = ePack;
        this.fMargin = fMargin;
        this.sAssetName = sAssetName;
        this.sSpName = sSpName;

        if(true == Singleton<GX_Sprite>.Instance.isLoadSprite(this.sAssetName))
        {
            ePhase = E_STATE.DRAW;
            _update();

            return;
        }

        SingletonMono<GS_AddressablesMng>.Instance.load(this.sAssetName);

        SpriteAtlas spriteAtlas = SingletonMono<GS_AddressablesMng>.Instance.getData(this.sAssetName) as SpriteAtlas;

        if(null == spriteAtlas)
        {
            // No atlas available: LOAD is before DRAW by enum order, so later draws are skipped.
            ePhase = E_STATE.LOAD; 
            return;
        }

        // Registering the atlas lets getSprite in _update find its sprites.
        Singleton<GX_Sprite>.Instance.add(this.sAssetName, spriteAtlas, GX_Sprite.E_LOAD_TYPE.GAME);

        ePhase = E_STATE.DRAW;
        _update();
    }
    public void setNum(int nNum)
    {
        // The first matching option wins. bComma adds group separators with no decimals, e.g.
        // 12345 becomes 12,345 where the culture groups with commas. Otherwise nDigitNum
        // zero-pads, so 7 with 3 becomes 007.
        if (bComma)
            sNum = nNum.ToString("N0");

        else if (0 < nDigitNum)
            sNum = nNum.ToString("D" + nDigitNum.ToString());
        else
            sNum = nNum.ToString();

        _update();
    }
    public void setNum(float fNum)
    {
        // Here nDigitNum is the number of decimals: 1.5 with 2 becomes 1.50, and group separators
        // are added when bComma is set.
        if (bComma)
            sNum = fNum.ToString("N" + nDigitNum.ToString());
        else if (0 < nDigitNum)
            sNum = fNum.ToString("F" + nDigitNum.ToString());
        else
            sNum = fNum.ToString();

        _update();
    }
    public void setNum(string sNum)
    {
        this.sNum = sNum;

        _update();
    }
    public void animNum(string sNum, float fAnimTime = ANIM_TIME)
    {
        this.fAnimTime = fAnimTime;
        fAnimStartTime = Time.time;

        // Both values must parse as integers; the current value may carry group separators.
        nStartNum = string.IsNullOrEmpty(this.sNum) ? 0 : int.Parse(this.sNum, System.Globalization.NumberStyles.Number);
        nEndNum = int.Parse(sNum);

        // Only DRAW starts a coroutine. In ANIM the running one picks up the new values, and
        // before DRAW nothing animates.
        if (ePhase == E_STATE.DRAW)
        {
            ePhase = E_STATE.ANIM;
            StartCoroutine(_updateCounter());
        }
    }
    public void setAlignment(E_ALIGNMENT eAlignment)
    {
    }
    public void setComma(bool bComma)
    {
    }
}

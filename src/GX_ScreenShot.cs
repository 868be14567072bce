/*
 * Captures cam3d's view into a screen-sized offscreen texture. requestCapture renders the camera
 * into _renderTex at once; the next Update detaches and disables the camera and marks the state
 * OK. getScreenShot then copies those pixels into a reusable Texture2D. The static helpers grab
 * the screen through ScreenCapture or an end-of-frame readback instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Rendering;
using Unity.Collections;
using System.Collections.Generic;

public class GX_ScreenShot : SingletonMono<GX_ScreenShot>
{
    private enum E_STATE
    { 
        NONE,
        WAIT,
        CAPTURE,
        OK,
    }

    Texture2D _tex;
    RenderTexture _renderTex;
    NativeArray<Color32> _buffer;
    Color32 _data;
    private E_STATE eState;
    AsyncGPUReadbackRequest result;
    private Queue<AsyncGPUReadbackRequest> _requests = new Queue<AsyncGPUReadbackRequest>();
    public Camera cam3d;

    void Start()
    {
        eState = E_STATE.WAIT;
        _tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
        // The render texture matches the screen size at Start and has a 24-bit depth buffer.
        _renderTex = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);

        if (null != cam3d)
        {
            cam3d.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        switch(eState)
        {
            case E_STATE.CAPTURE:
                cam3d.targetTexture = null;
                cam3d.gameObject.SetActive(false);

                eState = E_STATE.OK;
                break;
        }
    }

    /// <summary>
    /// cam3d must be assigned here. Render() draws into _renderTex immediately, so the image exists
    /// before Update runs.
    /// </summary>
    public void requestCapture()
    {
        cam3d.gameObject.SetActive(true);
        cam3d.targetTexture = _renderTex;
        cam3d.Render();
                
        eState = E_STATE.CAPTURE;
    }

    public RenderTexture getRenderTexture()
    {
        return _renderTex;
    }

    /// <summary>
    /// Returns null until a capture has completed. Every call returns and overwrites the same _tex,
    /// and RenderTexture.active is restored afterwards.
    /// </summary>
    public Texture2D getScreenShot()
    {
        if(E_STATE.OK == eState)
        {
            var currentRT = RenderTexture.active;
            RenderTexture.active = _renderTex;

            _tex.ReadPixels(new Rect(0, 0, _tex.width, _tex.height), 0, 0, false);
            _tex.Apply();
            RenderTexture.active = currentRT;
            return _tex;
        }
        return null;
    }

    public static void saveCaptcha(string sPath)
    {
        ScreenCapture.CaptureScreenshot(sPath);
    }

    public static IEnumerator createTexture2D(Texture2D tex)
    {
        return createTexture2D(tex, 0, 0, Screen.width, Screen.height);
    }

    public static IEnumerator createTexture2D(Texture2D tex, int w, int h)
    {
        return createTexture2D(tex, 0, 0, w, h);
    }
    
    /// <summary>
    /// Must run as a coroutine. After end of frame it reads the w by h region at x,y into tex from
    /// a temporary texture sized x+w by y+h, so tex must be at least w by h.
    /// </summary>
    public static IEnumerator createTexture2D(Texture2D tex, int x, int y, int w, int h)
    {
        yield return new WaitForEndOfFrame();

        var prevRT = RenderTexture.active;
        var currentRT = RenderTexture.GetTemporary(x + w, y + h, 0);
        Graphics.Blit(null, currentRT);
        RenderTexture.active = currentRT;
        
        tex.ReadPixels(new Rect(x, y, w, h), 0, 0, false);
        tex.Apply();
        RenderTexture.active = prevRT;
        RenderTexture.ReleaseTemporary(currentRT);
    }
}

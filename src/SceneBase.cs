/*
 * Gives each scene shared setup steps. setup finds the BG and UI canvases with their Layout
 * children and resets input. setBgCanvas and setUiCanvas attach those canvases to the cameras when
 * the cameras exist, and resizeScreen fits the BG layout width. setup must run first, since the
 * other methods read the fields it fills.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

//-----------------------------------------------
//! @brief		シーンベース
//-----------------------------------------------
public class SceneBase : MonoBehaviour
{
    [NonSerialized] public GameObject goCanvasBG;
    [NonSerialized] public GameObject goLayoutBG;
    [NonSerialized] public GameObject goCanvasUI;
    [NonSerialized] public GameObject goLayout;

    //-----------------------------------
    // 基本的なセットアップ
    //-----------------------------------
    protected void setup()
    {
        // A missing child leaves the field null, and the later checks use Unity's implicit bool,
        // so a scene without a canvas simply skips that canvas's steps.
        name = GetType().Name;
        goCanvasBG = transform.Find("BG_Canvas")?.gameObject;
        if (goCanvasBG && goCanvasBG.transform.Find("Layout"))
        {
            goLayoutBG = goCanvasBG.transform.Find("Layout").gameObject;
        }
        // The BG camera under Boot is enabled only when this scene has a BG canvas; with no Boot
        // object nothing changes.
        GameObject.Find("Boot")?.transform.Find("Camera/BG_Camera")?.gameObject.SetActive(goCanvasBG);


        goCanvasUI = transform.Find("UI_Canvas")?.gameObject;
        if (goCanvasUI && goCanvasUI.transform.Find("Layout"))
        {
            goLayout = goCanvasUI.transform.Find("Layout").gameObject;
        }

        GameInput.updateKeyPreset(Conf_Game.E_KEY_PRISET.DEFAULT_SCENE);
        GameInput.forceCursorFilter(false);
    }

    //-----------------------------------
    // 背景(世界用のカメラ)のセットアップ
    //-----------------------------------
    protected void setBgCanvas()
    {
        // Uses plane distance 11 and sorting order 0, against 10 and 1 for the UI canvas.
        if (goCanvasBG && null != GameObject.Find("BG_Camera"))
        {
            var canvas = goCanvasBG.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = GameObject.Find("BG_Camera").GetComponent<Camera>();
            canvas.planeDistance = 11;
            canvas.sortingOrder = 0;
            goCanvasBG.transform.localPosition = Vector3.zero;
        }
    }

    //-----------------------------------
    // UI用のカメラのセットアップ
    //-----------------------------------
    protected void setUiCanvas()
    {
        if (goCanvasUI && null != GameObject.Find("UI_Camera"))
        {
            var canvas = goCanvasUI.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = GameObject.Find("UI_Camera").GetComponent<Camera>();
            canvas.planeDistance = 10;
            canvas.sortingOrder = 1;
            goCanvasUI.transform.localPosition = Vector3.zero;
        }
    }

    //-----------------------------------
    // リサイズ用
    //-----------------------------------
    protected void resizeScreen()
    {
        if (goLayoutBG)
        {
            Vector2 size = goLayoutBG.GetComponent<RectTransform>().sizeDelta;
            // The width becomes canvas height times SCREEN_BG_SIZE minus canvas width, and the
            // height is kept. For example, a factor of 2 on a 1920×1080 canvas gives 2160 − 1920 =
            // 240.
            size.x = goCanvasBG.GetComponent<RectTransform>().sizeDelta.y * GameDef.SCREEN_BG_SIZE - goCanvasBG.GetComponent<RectTransform>().sizeDelta.x;
            goLayoutBG.GetComponent<RectTransform>().sizeDelta = size;
        }
    }

    //-----------------------------------
    // 解放
    //-----------------------------------
    protected void release()
    {

    }

    //-----------------------------------
    // ESCキーが押された時
    //-----------------------------------
    public virtual void onClickEscape()
    {

    }
}

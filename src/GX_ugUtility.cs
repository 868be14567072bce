/*
 * Static helpers that build uGUI objects in code. Each create method makes a GameObject through
 * createGo, then calls a matching add method that attaches and configures one component.
 * createSlider also moves the given background, fill and handle objects under the new slider. The
 * add methods also work alone on existing objects, but addScrollView and addGrid need a
 * RectTransform to be present already.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GX_ugUtility
{
	/// <summary>
	/// Reparents with worldPositionStays set to true, then resets the local position, rotation and
	/// scale, so the object ends up at the parent's origin. A RectTransform with zero size is added
	/// only when the parent has one; without a parent, the object keeps a plain Transform.
	/// </summary>
	public static GameObject createGo(string sName = "", GameObject goParent = null)
	{
		GameObject goObj = new GameObject(sName);
		if (null != goParent)
		{
			goObj.transform.SetParent(goParent.transform, true);
			if (goParent.GetComponent<RectTransform>())
			{
				goObj.AddComponent<RectTransform>();
				goObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			}
		}
		goObj.transform.localPosition = Vector3.zero;
		goObj.transform.localRotation = Quaternion.identity;
		goObj.transform.localScale = Vector3.one;
		return goObj;
	}

	public static GameObject createImage(string sName, GameObject goParent, Sprite sp)
	{
		GameObject goObj = GX_ugUtility.createGo(sName, goParent);
		GX_ugUtility.addImage(goObj, sp, true, null, Image.Type.Simple);
		return goObj;
	}

	public static GameObject createText(string sName, GameObject goParent, Font font, string sText, int nSize, Color color, FontStyle eStyle = FontStyle.Normal, float fLineSpace = 0.5f, TextAnchor eTextAnchor = TextAnchor.MiddleCenter, Material mtl = null, bool bRay = true)
	{
		GameObject goObj = GX_ugUtility.createGo(sName, goParent);
		GX_ugUtility.addText(goObj, font, sText, nSize, color, eStyle, fLineSpace, eTextAnchor, mtl, bRay);
		return goObj;
	}

	public static GameObject createScrollView(string sName, GameObject goParent, bool bHorizontal, bool bVertical, int nMarginW, int nMarginH)
	{
		GameObject goObj = GX_ugUtility.createGo(sName, goParent);
		GX_ugUtility.addScrollView(goObj, bHorizontal, bVertical, nMarginW, nMarginH);
		return goObj;
	}

	public static GameObject createGrid(string sName, GameObject goParent, Vector2 vecCell, Vector2 vecSpace, GridLayoutGroup.Axis eAxis, TextAnchor eTextAnchor, GridLayoutGroup.Constraint eConstraint, int nConstCnt = 1)
	{
		GameObject goObj = GX_ugUtility.createGo(sName, goParent);
		GX_ugUtility.addGrid(goObj, vecCell, vecSpace, eAxis, eTextAnchor, eConstraint, nConstCnt);
		return goObj;
	}

	public static GameObject createButton_none(string sName, GameObject goParent, Sprite sp, UnityAction<GameObject> act)
	{
		GameObject goObj = GX_ugUtility.createGo(sName, goParent);
		GX_ugUtility.addImage(goObj, sp, true, null, Image.Type.Simple);
		GX_ugUtility.addButton_None(goObj, act);
		return goObj;
	}

	public static GameObject createSlider(string sName, GameObject goParent, GameObject goBg, GameObject goFill, GameObject goSlide, int nMinValue, int nMaxValue, UnityAction<GameObject, float> cbAction, int nW, int nMarginS = 0, int nMarginE = 0, bool bWhole = false, Slider.Direction eDirection = Slider.Direction.LeftToRight)
	{
		GameObject goSlider = GX_ugUtility.createGo(sName, goParent);
		if (!goSlider.GetComponent<RectTransform>())
		{
			goSlider.AddComponent<RectTransform>();
		}
		// The slider root gets width nW and zero height, so its children define the visible
		// height.
		goSlider.GetComponent<RectTransform>().sizeDelta = new Vector2((float)nW, 0f);
		if (null != goBg)
		{
			goBg.GetComponent<RectTransform>().SetParent(goSlider.transform);
			// The background is first snapped to its sprite's size, which keeps the sprite's
			// height while its width is forced to nW.
			goBg.GetComponent<Image>().SetNativeSize();
			goBg.GetComponent<RectTransform>().sizeDelta = new Vector2((float)nW, goBg.GetComponent<RectTransform>().rect.height);
		}
		GameObject goArea = GX_ugUtility.createGo("Area", goSlider);
		if (!goArea.GetComponent<RectTransform>())
		{
			goArea.AddComponent<RectTransform>();
		}
		// Area stretches across the slider, inset by the margins. For example, nMarginS 10 and
		// nMarginE 4 give a sizeDelta x of -14 and a shift of (10-4)/2 = 3. The division is
		// integer, so an odd difference of 5 shifts by 2.
		goArea.GetComponent<RectTransform>().localPosition = new Vector2((float)((nMarginS - nMarginE) / 2), 0f);
		goArea.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)((nMarginS - nMarginE) / 2), 0f);
		goArea.GetComponent<RectTransform>().sizeDelta = new Vector2((float)(-(float)nMarginS - (float)nMarginE), 0f);
		goArea.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
		goArea.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
		if (null != goFill)
		{
			goFill.GetComponent<RectTransform>().SetParent(goArea.transform);
			// The fill starts at zero width with a left pivot, so it grows from the left edge as
			// the Slider sizes fillRect to its value.
			goFill.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, goFill.GetComponent<RectTransform>().rect.height);
			goFill.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
		}
		if (null != goSlide)
		{
			goSlide.GetComponent<RectTransform>().SetParent(goArea.transform);
		}
		GX_ugUtility.addSlider(goSlider, goFill, goSlide, nMinValue, nMaxValue, cbAction, bWhole, eDirection);
		return goSlider;
	}

	public static void addImage(GameObject go, Sprite sp, bool bRaycastTarget = true, Material mtl = null, Image.Type eType = Image.Type.Simple)
	{
		Image image = go.AddComponent<Image>();
		image.sprite = sp;
		image.raycastTarget = bRaycastTarget;
		image.material = mtl;
		image.type = eType;
		// SetNativeSize gives the rect the sprite's own pixel size.
		image.SetNativeSize();
	}

	public static void addText(GameObject go, Font font, string sText, int nSize, Color color, FontStyle eStyle = FontStyle.Normal, float fLineSpace = 0.5f, TextAnchor eTextAnchor = TextAnchor.MiddleCenter, Material mtl = null, bool bRay = true)
	{
		Text text = go.AddComponent<Text>();
		text.font = font;
		text.text = sText;
		text.fontStyle = eStyle;
		text.fontSize = nSize;
		text.lineSpacing = fLineSpace;
		text.supportRichText = true;
		text.alignment = eTextAnchor;
		text.alignByGeometry = false;
		text.horizontalOverflow = HorizontalWrapMode.Wrap;
		// Lines wrap horizontally, and lines that do not fit vertically are cut off. Best fit is
		// off, so nSize is the size that is drawn.
		text.verticalOverflow = VerticalWrapMode.Truncate;
		text.resizeTextForBestFit = false;
		text.color = color;
		text.material = mtl;
		text.raycastTarget = bRay;
	}

	public static void addButton_None(GameObject go, UnityAction<GameObject> cbAction)
	{
		Button button = go.AddComponent<Button>();
		button.interactable = true;
		button.transition = Selectable.Transition.None;
		button.navigation = Navigation.defaultNavigation;
		if (cbAction != null)
		{
			// The listener passes the GameObject to the callback, not event data.
			button.onClick.AddListener(delegate()
			{
				cbAction(go);
			});
		}
	}

	public static void addToggle_Color(GameObject go, UnityAction<GameObject> cbAction, bool bOn)
	{
		Toggle toggle = go.AddComponent<Toggle>();
		toggle.interactable = true;
		toggle.navigation = Navigation.defaultNavigation;
		// isOn is set before the listener is added, so the initial state does not call cbAction.
		// The callback ignores the new bool and receives only go.
		toggle.isOn = bOn;
		if (cbAction != null)
		{
			toggle.onValueChanged.AddListener(delegate(bool bTgl)
			{
				cbAction(go);
			});
		}
	}

	public static void addScrollView(GameObject go, bool bHorizontal, bool bVertical, int nMarginW, int nMarginH)
	{
		ScrollRect scrollRect = go.AddComponent<ScrollRect>();
		scrollRect.vertical = bVertical;
		scrollRect.horizontal = bHorizontal;
		scrollRect.scrollSensitivity = 20f;
		RectTransform component = go.GetComponent<RectTransform>();
		component.anchorMin = new Vector2(0f, 0f);
		component.anchorMax = new Vector2(1f, 1f);
		component.anchoredPosition = Vector2.zero;
		// Fills the parent minus the margins. For example, nMarginW 20 leaves 10 on each side.
		component.sizeDelta = new Vector2((float)(-(float)nMarginW), (float)(-(float)nMarginH));
		// The opaque white image gives the Mask its shape. showMaskGraphic false hides the image,
		// so only the children inside the rect show.
		go.AddComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		go.AddComponent<Mask>().showMaskGraphic = false;
	}

	public static void addGrid(GameObject go, Vector2 vecCell, Vector2 vecSpace, GridLayoutGroup.Axis eAxis, TextAnchor eTextAnchor, GridLayoutGroup.Constraint eConstraint, int nConstCnt = 1)
	{
		GridLayoutGroup gridLayoutGroup = go.AddComponent<GridLayoutGroup>();
		gridLayoutGroup.cellSize = vecCell;
		gridLayoutGroup.spacing = vecSpace;
		gridLayoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
		gridLayoutGroup.startAxis = eAxis;
		gridLayoutGroup.childAlignment = eTextAnchor;
		gridLayoutGroup.constraint = eConstraint;
		gridLayoutGroup.constraintCount = nConstCnt;
		RectTransform component = go.GetComponent<RectTransform>();
		// Anchored and pivoted at the parent's top centre, so any change in height extends the
		// grid downward from that edge.
		component.anchorMin = new Vector2(0.5f, 1f);
		component.anchorMax = new Vector2(0.5f, 1f);
		component.anchoredPosition = Vector2.zero;
		component.pivot = new Vector2(0.5f, 1f);
	}

	public static void addContentSizeFitter(GameObject go, ContentSizeFitter.FitMode eHorizontal, ContentSizeFitter.FitMode eVertical)
	{
		ContentSizeFitter contentSizeFitter = go.AddComponent<ContentSizeFitter>();
		contentSizeFitter.horizontalFit = eHorizontal;
		contentSizeFitter.verticalFit = eVertical;
	}

	public static void addSlider(GameObject go, GameObject goFill, GameObject goSlide, int nMinValue, int nMaxValue, UnityAction<GameObject, float> cbAction, bool bWhole = false, Slider.Direction eDirection = Slider.Direction.LeftToRight)
	{
		Slider slider = go.AddComponent<Slider>();
		if (null != goFill)
		{
			slider.fillRect = goFill.GetComponent<RectTransform>();
		}
		if (null != goSlide)
		{
			slider.handleRect = goSlide.GetComponent<RectTransform>();
		}
		slider.transition = Selectable.Transition.None;
		slider.minValue = (float)nMinValue;
		slider.maxValue = (float)nMaxValue;
		slider.wholeNumbers = bWhole;
		slider.direction = eDirection;
		// The value is set to 0 before the listener is added, so this setup does not invoke
		// cbAction.
		slider.value = 0f;
		slider.onValueChanged.AddListener(delegate(float value)
		{
			cbAction(go, value);
		});
	}

	public static void addOutline(GameObject go, Color colEffect, Vector2 vecDistance, bool bAlpha)
	{
		Outline outline = go.AddComponent<Outline>();
		outline.effectColor = colEffect;
		outline.effectDistance = vecDistance;
		outline.useGraphicAlpha = bAlpha;
	}

	public static void addCanvas(GameObject go, bool bSort, int nSortOrder)
	{
		Canvas canvas = go.AddComponent<Canvas>();
		// overrideSorting lets this canvas draw by its own sortingOrder instead of following its
		// parent canvas.
		canvas.overrideSorting = bSort;
		canvas.sortingOrder = nSortOrder;
	}
}

/*
 * Shows a localized string on either this object's TextMeshProUGUI or a linked RTL text object.
 * For arabic the plain text is disabled and the RTL object is shown with the string; for any other
 * language it is the reverse. Start resolves Label through GameData once, and updateLabel or
 * updateText(string) change the string and redraw it. copyRTLPropaty makes the RTL object match
 * this one's layout and style.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TextMeshProUGUI))]
public class CP_LanguageText : MonoBehaviour
{
    public TextMeshProUGUI Tmp
    {
        get
        {
            // Callers get whichever component is actually displaying text for the current
            // language.
            return GameMaster.LANGUAGE_IDX == Conf_Platform.E_LANGUAGE.arabic ? rtlText : this.GetComponent<TextMeshProUGUI>();
        }
    }

    public string Label;

    private string text;

    [SerializeField]
    private RTLTMPro.RTLTextMeshPro rtlText = null;

    /// <summary>
    /// Pairs with copyRTLPropaty by name; the bool itself is never read by this class.
    /// </summary>
    [Button("copyRTLPropaty")]
    public bool _copy;

    private void Awake()
    {
        // Determines whether to apply RTL.
        if (GameMaster.LANGUAGE_IDX == Conf_Platform.E_LANGUAGE.arabic)
        {
            // The RTL object starts hidden; updateText in Start shows it again once it has text.
            if (rtlText) rtlText.gameObject.SetActive(false);
        }
    }

    // Use this for initialization.
    private void Start()
    {
        // Text set through updateText(string) before Start is kept instead of being replaced by
        // the Label lookup.
        if (string.IsNullOrEmpty(text))
        {
            text = Singleton<GameData>.Instance.getLabel(Label);
        }

        updateText();
    }

    // Update texts.
    public void updateText()
    {
        TextMeshProUGUI tmp = this.GetComponent<TextMeshProUGUI>();
        // Every path sets both components' visibility, so switching language and calling again
        // never leaves both shown.
        if (GameMaster.LANGUAGE_IDX != Conf_Platform.E_LANGUAGE.arabic)
        {
            tmp.enabled = true;
            if (rtlText) rtlText.gameObject.SetActive(false);
            tmp.SetText(text);
        }
        else
        {
            tmp.enabled = false;
            if (rtlText)
            {
                rtlText.gameObject.SetActive(true);
                rtlText.text = text;
            }
        }
    }

    // Update texts.
    public void updateLabel(string sLabel)
    {
        Label = sLabel;
        // Looks up the new label's string and routes it through the same display path.
        updateText(Singleton<GameData>.Instance.getLabel(Label));
    }

    // Update texts.
    public void updateText(string sText)
    {
        text = sText;
        updateText();
    }

    /// <summary>
    /// Copies text, style, auto-size limits, colour, alignment, wrapping, mapping, raycast flag and
    /// full RectTransform placement onto the RTL object. A missing rtlText makes this a no-op.
    /// </summary>
    public void copyRTLPropaty()
    {
        if (!rtlText) return;

        rtlText.text = this.GetComponent<TextMeshProUGUI>().text;
        rtlText.fontStyle = this.GetComponent<TextMeshProUGUI>().fontStyle;
        rtlText.fontSize = this.GetComponent<TextMeshProUGUI>().fontSize;
        rtlText.enableAutoSizing = this.GetComponent<TextMeshProUGUI>().enableAutoSizing;
        rtlText.fontSizeMin = this.GetComponent<TextMeshProUGUI>().fontSizeMin;
        rtlText.fontSizeMax = this.GetComponent<TextMeshProUGUI>().fontSizeMax;

        rtlText.color = this.GetComponent<TextMeshProUGUI>().color;

        rtlText.alignment = this.GetComponent<TextMeshProUGUI>().alignment;
        rtlText.overflowMode = this.GetComponent<TextMeshProUGUI>().overflowMode;
        rtlText.enableWordWrapping = this.GetComponent<TextMeshProUGUI>().enableWordWrapping;
        rtlText.horizontalMapping = this.GetComponent<TextMeshProUGUI>().horizontalMapping;
        rtlText.verticalMapping = this.GetComponent<TextMeshProUGUI>().verticalMapping;
        rtlText.raycastTarget = this.GetComponent<TextMeshProUGUI>().raycastTarget;

        rtlText.GetComponent<RectTransform>().anchoredPosition = this.GetComponent<RectTransform>().anchoredPosition;
        rtlText.GetComponent<RectTransform>().offsetMax = this.GetComponent<RectTransform>().offsetMax;
        rtlText.GetComponent<RectTransform>().offsetMin = this.GetComponent<RectTransform>().offsetMin;
        rtlText.GetComponent<RectTransform>().anchorMin = this.GetComponent<RectTransform>().anchorMin;
        rtlText.GetComponent<RectTransform>().anchorMax = this.GetComponent<RectTransform>().anchorMax;
        rtlText.GetComponent<RectTransform>().sizeDelta = this.GetComponent<RectTransform>().sizeDelta;
        rtlText.GetComponent<RectTransform>().pivot = this.GetComponent<RectTransform>().pivot;
        rtlText.GetComponent<RectTransform>().localRotation = this.GetComponent<RectTransform>().localRotation;
        rtlText.GetComponent<RectTransform>().localScale = this.GetComponent<RectTransform>().localScale;
        rtlText.GetComponent<RectTransform>().localPosition = this.GetComponent<RectTransform>().localPosition;

        if (this.GetComponent<CP_LanguageFont>())
        {
            // Mirrors the font settings, adding a CP_LanguageFont to the RTL object when it has
            // none.
            if (!rtlText.GetComponent<CP_LanguageFont>()) rtlText.gameObject.AddComponent<CP_LanguageFont>();
            rtlText.GetComponent<CP_LanguageFont>().eFixedLanguage = this.GetComponent<CP_LanguageFont>().eFixedLanguage;
            rtlText.GetComponent<CP_LanguageFont>().eMaterial = this.GetComponent<CP_LanguageFont>().eMaterial;
        }
        // Left hidden, so only updateText decides when it appears.
        rtlText.gameObject.SetActive(false);
    }
}

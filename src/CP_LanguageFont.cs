/*
 * Picks a language, either a fixed one or the game's current one, and looks up its font name. It
 * then assigns that font's SDF asset, and optionally a named material, from the addressables
 * manager to whichever TextMeshProUGUI or RTL text component this object has. Start applies it
 * once.
 */
using TMPro;
using UnityEngine;

public class CP_LanguageFont : MonoBehaviour
{
    [SerializeField]
    public Conf_Platform.E_LANGUAGE eFixedLanguage = Conf_Platform.E_LANGUAGE.MAX;

    [SerializeField]
    public Conf_Platform.E_FONTMATERIAL eMaterial;

    private void Start()
    {
        setFont(eFixedLanguage);
    }

    public void setFont(Conf_Platform.E_LANGUAGE eFixed = Conf_Platform.E_LANGUAGE.MAX)
    {

        Conf_Platform.E_LANGUAGE index = GameMaster.LANGUAGE_IDX;
        // A MAX argument means "not given", so the serialized fixed language is used instead; if
        // that is also MAX, index stays at GameMaster.LANGUAGE_IDX.
        if (Conf_Platform.E_LANGUAGE.MAX == eFixed) eFixed = eFixedLanguage;

        if (Conf_Platform.E_LANGUAGE.MAX != eFixed)
        {
            // A real language overrides the current one and is stored, so later calls with no
            // argument reuse it.
            eFixedLanguage = index = eFixed;
        }

        if (this.GetComponent<TextMeshProUGUI>())
        {
            var fontName = Conf_Platform.FONT_NAME[(int)Config.platform.Font[(int)index]];
            // Only eMaterial values above 1 swap the shared material; 0 and 1 keep the existing
            // one.
            if (1 < (int)eMaterial)
            {
                this.GetComponent<TextMeshProUGUI>().fontSharedMaterial = SingletonMono<GS_AddressablesMng>.Instance.getData($"{fontName}/{fontName}_{eMaterial}.mat") as Material;
            }
            this.GetComponent<TextMeshProUGUI>().font = SingletonMono<GS_AddressablesMng>.Instance.getData($"{fontName}/{fontName} SDF.asset") as TMP_FontAsset;
        }

        if (this.GetComponent<RTLTMPro.RTLTextMeshPro>())
        {
            var fontName = Conf_Platform.FONT_NAME[(int)Config.platform.Font[(int)index]];
            if (1 < (int)eMaterial)
            {
                this.GetComponent<RTLTMPro.RTLTextMeshPro>().fontSharedMaterial = SingletonMono<GS_AddressablesMng>.Instance.getData($"{fontName}/{fontName}_{eMaterial}.mat") as Material;
            }
            this.GetComponent<RTLTMPro.RTLTextMeshPro>().font = SingletonMono<GS_AddressablesMng>.Instance.getData($"{fontName}/{fontName} SDF.asset") as TMP_FontAsset;
        }
    }
}

/*
 * Replaces this Image's sprite with the same-named sprite from the current language's sprite
 * atlas. It requests that atlas from the addressables manager first if its key is not yet
 * registered.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CP_LanguageImage : MonoBehaviour
{
    [SerializeField]
    private string SpriteName;
    [SerializeField]
    private bool NativeSize;

    private void Start()
    {
        Image img = this.GetComponent<Image>();

        // With no name set, the sprite assigned in the editor supplies the lookup name.
        if (string.IsNullOrEmpty(SpriteName))
        {
            SpriteName = img.sprite.name;
        }

        if (!SingletonMono<GS_AddressablesMng>.Instance.isRegisterdKey(string.Format("Language_{0}", GameMaster.LANGUAGE_IDX)))
        {
            SingletonMono<GS_AddressablesMng>.Instance.load($"Language_{GameMaster.LANGUAGE_IDX}");
        }

        this.gameObject.SetActive(true);

        var sprite = GX_Sprite.getSprite(SingletonMono<GS_AddressablesMng>.Instance.getData($"Language_{GameMaster.LANGUAGE_IDX}") as SpriteAtlas, SpriteName);
        img.sprite = sprite;

        // Resizes the Image to the new sprite's own dimensions.
        if (NativeSize)
        {
            img.SetNativeSize();
        }
    }
}

/*
 * Sets the icon's sprite by looking up the given name with GX_Sprite.getSprite in the
 * "Icon_Furniture" sprite atlas held by the addressables manager.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class PS_TreasureItem : MonoBehaviour
{
	[SerializeField] private Image icon;

	public void initFurniture(string name)
    {
        Sprite sprite = null;
        {
            SpriteAtlas atlas = SingletonMono<GS_AddressablesMng>.Instance.getData("Icon_Furniture") as SpriteAtlas;
            string spriteName = name;
            sprite = GX_Sprite.getSprite(atlas, spriteName);
        }

        icon.sprite = sprite;
    }
}

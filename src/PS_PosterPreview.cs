/*
 * Fills a poster preview. setPreview loads the illustration sprite by id and shows its artist
 * credit, while setNotHas shows a placeholder sprite and an unknown credit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PS_PosterPreview : MonoBehaviour
{
    [SerializeField] private Image imgPreview;
    [SerializeField] private TextMeshProUGUI txtWritter;
    [SerializeField] private Sprite spNotHas;

    public void _setIllust(string illustId)
    {
        // イラスト
        SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(illustId);
        // load is called before getData with the same id as the key. The result is cast with as,
        // so an asset that is not a sprite leaves the preview image empty.
        var sprite = SingletonMono<GS_AddressablesMng>.Instance.getData(illustId) as Sprite;
        imgPreview.sprite = sprite;
    }

    public void _setWritter(string illustId)
    {
        string txtBuff = Singleton<GameData>.Instance.IllustTable.getWritter(illustId);
        txtWritter.SetText("Art by " + txtBuff);
    }

    /// <summary>
    /// 指定した画像をプレビューにセット.
    /// </summary>
    /// <param name="illustId"></param>
    public void setPreview(string illustId)
    {
        _setIllust(illustId);
        _setWritter(illustId);
    }

    // はてな画像を表示.
    public void setNotHas()
    {
        imgPreview.sprite = spNotHas;
        txtWritter.SetText("Art by ???");
    }
}

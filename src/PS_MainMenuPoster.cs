/*
 * Shows the poster chosen in the first house entry's save data by loading the sprite at "Poster/"
 * plus its poster type and assigning it to the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS_MainMenuPoster : MonoBehaviour
{
    [SerializeField] private Image imgPoster;

    private void _loadPoster(string posterId)
    {
        // リソースをロード（文字列をつなげた状態でロードしなければならないため）
        SingletonMono<GS_AddressablesMng>.Instance.load<Sprite>(posterId);

        Sprite sp = SingletonMono<GS_AddressablesMng>.Instance.getData(posterId) as Sprite;

        imgPoster.sprite = sp;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void init()
    {
        string stDecorate = Singleton<GameData>.Instance.HouseData.getHouseData(0).getPosterType();
        _loadPoster("Poster/" + stDecorate);
    }
}

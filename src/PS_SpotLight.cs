/*
 * Spotlight effect. init stores the sorting layer names and marks the light ready. lightUpTarget
 * dims the background, moves the light sprite to the target, picks the layer and color for the
 * character, and fires LightUp. onEndAnim restores the background and clears IsPlaying. Calls to
 * lightUpTarget before init are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary> スポットライト </summary>
public class PS_SpotLight : MonoBehaviour
{
    [SerializeField]
    private Animator  animator;

    static public int LIGHT_UP = Animator.StringToHash( "LightUp" );

    [SerializeField]
    private Image imgRoomBg;       // 背景のイメージ
    [SerializeField]
    private SpriteRenderer srLight;
    [SerializeField, EnumIndex(typeof(GameDef.E_CHARA))]
    private Color[] lightColors;

    private string[] strLayerNames;

    public bool IsPlaying { get; private set; }         // 再生中？

    public void init(string[] layerNames)
    {

        // 初期化フラグ
        isInit = true;
        IsPlaying = false;

        // レイヤー名情報
        strLayerNames = layerNames;
    }




    /// <summary>
    /// ライトアップ演出
    /// </summary>
    /// <param name="targetPos">照らす対象</param>
    public void lightUpTarget(Vector3 targetPos, GameDef.E_CHARA charaType)
    {
        // The flag is false until init runs, so a light-up before init does nothing and IsPlaying
        // stays false.
        if(!isInit)
        {
            return;
        }

        IsPlaying = true;

        // 黒背景を暗く
        imgRoomBg.color = Color.gray;

        // レイヤー　＆　オーダー
        srLight.sortingLayerName = strLayerNames[(int)charaType - 1];
        // The layer uses charaType - 1, while the color below uses charaType itself. A character
        // with value 2 gets layerNames[1] and lightColors[2]. A character with value 0 would index
        // -1 and throw.
        srLight.sortingOrder = 0;

        // 位置
        srLight.transform.position = targetPos;

        // 色
        srLight.color = lightColors[(int)charaType];




        // 再生
        animator.SetTrigger(LIGHT_UP);
    }

    /// <summary>
    /// ライトアニメーションが終わったら
    /// </summary>
    public void onEndAnim()
    {
        // IsPlaying stays true from lightUpTarget until this method runs.
        IsPlaying = false;

        // 背景を明るく
        imgRoomBg.color = Color.white;
    }


    

    #region INITIALIZE
    /// <summary> 初期化フラグ </summary>
    private bool isInit;
    #endregion
}

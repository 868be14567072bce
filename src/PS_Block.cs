/*
 * Wraps one puzzle tile: PS_BlockData holds its answer and paint state, and PS_BlockView draws it.
 * init must run first, because it creates the data, caches the RectTransform and initialises the
 * view. paint goes ahead only when no animation is running and the tile is still changeable, and
 * it updates the data before the view. restore and fixState change the state without those checks.
 */
using UnityEngine;

/// <summary>
/// タイルのデータ / アニメーションを管理します
/// </summary>
public class PS_Block : MonoBehaviour
{
    [SerializeField] private PS_BlockView view = null;

    public PS_BlockData.E_STATE State { get => data.State; }

    /// <summary>
    /// タイルの正解を取得します
    /// </summary>
    /// <returns>true : 正解がペイント / false : 正解が空白</returns>
    public bool CanPaint { get => data.CanPaint; }

    private PS_BlockData data = null;

    private RectTransform rectTransform = null;

    public void init(PS_BlockData.E_ANSWER answer)
    {
        data = new PS_BlockData(answer);

        rectTransform = GetComponent<RectTransform>();

        view.init();
    }

    public void setBgColor(Color bgColor)
    {
        view.setBgColor(bgColor);
    }

    public Vector3 getPos()
    {
        return rectTransform.position;
    }

    public Vector3 getLocalPos()
    {
        return rectTransform.localPosition;
    }

    /// <summary>
    /// タイルを塗りつぶします
    /// </summary>
    /// <param name="state">塗りつぶし状態</param>
    /// <returns>true : 不正解 / false : 正解</returns>
    public bool paint(PS_BlockData.E_STATE state)
    {
        // A running animation keeps the animator enabled, so the input is dropped and reported as
        // correct until the animation finishes.
        if (view.CanAnim == false)
        {
            return false;
        }

        // Example: the answer is NONE and PAINT is requested. data.paint rewrites the state to
        // MISS, the miss animation plays and the method returns true.
        if (data.IsChangeable)
        {
            data.paint(ref state);

            // 表示を更新
            view.paint(state);
        }

        return state == PS_BlockData.E_STATE.MISS;
    }

    /// <summary>
    /// 状態のみ変更（アニメーションを行わない）
    /// </summary>
    /// <param name="state">塗りつぶし状態</param>
    public void restore (PS_BlockData.E_STATE state)
    {
        data.paint(ref state);

        // 表示を更新
        view.changeImage(state);
    }

    public void fixState(bool isHint)
    {
        // チュートリアルの場合は抜ける
        if (SingletonMono<PS_GameMng>.Instance.IsTutorial)
        {
            return;
        }

        data.fixState();
        if (isHint)
        {
            view.paint(data.State, true);
        }
        else
        {
            view.changeImage(data.State);
        }
    }

    public void completeLine()
    {
        view.complete();
    }

    public void disableAnim()
    {
        view.disableAnim();
    }
}

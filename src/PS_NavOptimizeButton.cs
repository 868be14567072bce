/*
 * Base for grid buttons that rewrites a button's navigation so directional moves skip over empty
 * slots. navigationOptimization reads the four neighbours Unity would pick. Each findSelect helper
 * then follows the same direction through empty buttons until it reaches a non-empty one or
 * returns to this button. The results are stored as explicit navigation. Empty buttons keep their
 * own navigation, which the helpers rely on to step past them.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class PS_NavOptimizeButton : MonoBehaviour
{
    public Button Btn { get; protected set; }
    public bool IsEmpty { get; protected set; }

    /// <summary>
    /// Btn is looked up on the same object only when a subclass has not assigned it first.
    /// </summary>
    private void Awake()
    {
        if (this.Btn == null)
        {
            this.Btn = GetComponent<Button>();
        }
    }

    /*====================================================
     * 自分に遷移ループするように上に引数のbtnが遷移できるか探索する
     ====================================================*/
    private PS_NavOptimizeButton findSelectUp(PS_NavOptimizeButton checkBtn)
    {
        // Example: A's up leads to empty B, whose up is C; C is not empty, so up from A becomes C.
        // If B's up were A instead, the walk returns A and up selects A itself.
        PS_NavOptimizeButton returnBtn = checkBtn;
        if (checkBtn.IsEmpty)
        {
            var upBtn = checkBtn.Btn.FindSelectableOnUp().GetComponent<PS_NavOptimizeButton>();

            if (upBtn == this)
            {
                returnBtn = this;
            }
            else
            {
                returnBtn = this.findSelectUp(upBtn);
            }
        }
        return returnBtn;
    }
    private PS_NavOptimizeButton findSelectDown(PS_NavOptimizeButton checkBtn)
    {
        PS_NavOptimizeButton returnBtn = checkBtn;
        if (checkBtn.IsEmpty)
        {
            var downBtn = checkBtn.Btn.FindSelectableOnDown().GetComponent<PS_NavOptimizeButton>();
            if (downBtn == this)
            {
                returnBtn = this;
            }
            else
            {
                returnBtn = this.findSelectDown(downBtn);
            }
        }
        return returnBtn;
    }
    private PS_NavOptimizeButton findSelectLeft(PS_NavOptimizeButton checkBtn)
    {
        PS_NavOptimizeButton returnBtn = checkBtn;
        if (checkBtn.IsEmpty)
        {
            var leftBtn = checkBtn.Btn.FindSelectableOnLeft().GetComponent<PS_NavOptimizeButton>();
            if (leftBtn == this)
            {
                returnBtn = this;
            }
            else
            {
                returnBtn = this.findSelectLeft(leftBtn);
            }
        }
        return returnBtn;
    }
    private PS_NavOptimizeButton findSelectRight(PS_NavOptimizeButton checkBtn)
    {
        PS_NavOptimizeButton returnBtn = checkBtn;
        if (checkBtn.IsEmpty)
        {
            var rightBtn = checkBtn.Btn.FindSelectableOnRight().GetComponent<PS_NavOptimizeButton>();
            if (rightBtn == this)
            {
                returnBtn = this;
            }
            else
            {
                returnBtn = this.findSelectRight(rightBtn);
            }
        }
        return returnBtn;
    }

    /// <summary>
    /// Replaces the whole Navigation struct, mode included.
    /// </summary>
    public void setNavigation(Navigation nav)
    {
        this.Btn.navigation = nav;
    }

    public void navigationOptimization()
    {
        if (this.IsEmpty)
        {
            /* 空の場合は最適化不要 */
            return;
        }

        var up = this.Btn.FindSelectableOnUp().GetComponent<PS_NavOptimizeButton>();
        var down = this.Btn.FindSelectableOnDown().GetComponent<PS_NavOptimizeButton>();
        var left = this.Btn.FindSelectableOnLeft().GetComponent<PS_NavOptimizeButton>();
        var right = this.Btn.FindSelectableOnRight().GetComponent<PS_NavOptimizeButton>();

        //4方向の処理
        //もし、移動先が空要素なら、空要素の向こう側を取得するように再帰
        up = this.findSelectUp(up);
        down = this.findSelectDown(down);
        left = this.findSelectLeft(left);
        right = this.findSelectRight(right);

        // Navigation is a struct, so it is copied, edited and written back. Explicit mode makes
        // later FindSelectableOn calls on this button return these targets.
        var nav = this.Btn.navigation;
        nav.mode = UnityEngine.UI.Navigation.Mode.Explicit;
        nav.selectOnUp = up.Btn;
        nav.selectOnDown = down.Btn;
        nav.selectOnRight = right.Btn;
        nav.selectOnLeft = left.Btn;
        this.Btn.navigation = nav;
    }
}

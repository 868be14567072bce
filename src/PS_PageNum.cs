/*
 * Displays a page counter in two TextMeshPro fields: init writes both the current and the maximum
 * page, and setCurrentPage rewrites only the current one.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// ゲーム内で使われるページの数値を管理するスクリプトベース
/// </summary>
public class PS_PageNum : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtCurrentPage = null;
    [SerializeField] private TextMeshProUGUI txtMaxPage = null;

    public void init(int firstPage, int maxPage)
    {
        this.txtCurrentPage.SetText(firstPage.ToString());
        this.txtMaxPage.SetText(maxPage.ToString());
    }

    public void setCurrentPage(int page)
    {
        this.txtCurrentPage.SetText(page.ToString());
    }
}

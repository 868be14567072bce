/*
 * Shows the icon of the character a switch would move to: the one after the current character,
 * wrapping to MIKU after the last, with every other icon hidden.
 */
using UnityEngine;

/// <summary>
/// Chara切り替え時のアイコン
/// </summary>
public class PS_ChangeCharaIcon : MonoBehaviour
{

    [SerializeField]
    private GameObject[] goChangeCharaIcons = null;

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="currentChara">現在のChara</param>
	public void changeIcon(GameDef.E_CHARA currentChara)
	{
		// 切り替え先アイコンを表示する
		GameDef.E_CHARA changeChara = currentChara + 1;
		// For example, when currentChara + 1 reaches MAX, the target wraps back to MIKU.
		if (changeChara == GameDef.E_CHARA.MAX)
		{
			changeChara = GameDef.E_CHARA.MIKU;
		}

		// 全て非表示に
		for (int i = 0; i < this.goChangeCharaIcons.Length; i++)
		{
			this.goChangeCharaIcons[i].SetActive(false);
		}

		// GameDefで定義順になっているので、順に依存
		this.goChangeCharaIcons[(int)changeChara - 1].SetActive(true);
	}

}

/*
 * Shows a count as "× " plus at least two digits, so 7 appears as "× 07".
 */
using CommonLib;
using UnityEngine;
using TMPro;

public class PS_TreasureCount : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI txtCount;

	public void setCount(int count)
	{
		string str = string.Format("× {0:00}", count);
		txtCount.SetText(str, true);
	}
}

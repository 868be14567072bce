/*
 * Draws a volume level as a row of icons where the first CurrentVol icons are lit; setVol clamps
 * to 0..10, e.g. 3 lights icons 0, 1 and 2.
 */
using UnityEngine;

public class PS_VolumeGuage : MonoBehaviour
{
  [SerializeField]
  private GameObject[] goActiveIcons;

  public int CurrentVol { get; set; }

  public void setVol(int volIdx)
  {
    this.CurrentVol = Mathf.Clamp(volIdx, 0, 10);
    for (int index = 0; index < this.goActiveIcons.Length; ++index)
    {
      if (index <= this.CurrentVol - 1)
        this.goActiveIcons[index].SetActive(true);
      else
        this.goActiveIcons[index].SetActive(false);
    }
  }
}

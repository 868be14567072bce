/*
 * Shows one of three vocal/loop marks by turning off every indicator object and then turning on
 * the one for the given type; goIndicator is indexed by the enum, so it needs an entry for each of
 * the three values.
 */
using UnityEngine;

public class PS_MusicTypeIndicator : MonoBehaviour
{
  [SerializeField]
  [EnumIndex(typeof (PS_MusicTypeIndicator.E_MUSIC_TYPE))]
  private GameObject[] goIndicator;

  public void changeIndicator(PS_MusicTypeIndicator.E_MUSIC_TYPE type)
  {
    for (PS_MusicTypeIndicator.E_MUSIC_TYPE index = PS_MusicTypeIndicator.E_MUSIC_TYPE.ON_VOCAL; index <= PS_MusicTypeIndicator.E_MUSIC_TYPE.LOOP; ++index)
      this.goIndicator[(int) index].SetActive(false);
    this.goIndicator[(int) type].SetActive(true);
  }

  public enum E_MUSIC_TYPE
  {
    ON_VOCAL,
    OFF_VOCAL,
    LOOP,
  }
}

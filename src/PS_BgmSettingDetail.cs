/*
 * Shows the details of one BGM slot in the settings screen: the chosen song's title and composer,
 * its vocal or loop type, and the matching character picture. Each part is read from the saved BGM
 * key for the slot, whose underscore-separated fields give the music id first and the type third.
 * changeSelect is the single entry point, and the MAX slot gets placeholder text instead of a
 * lookup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PS_BgmSettingDetail : MonoBehaviour
{
  [SerializeField]
  private TextMeshProUGUI txtMusicTitle;

  [SerializeField]
  private GameObject txtMusicTitleShuffle;

  [SerializeField]
  private TextMeshProUGUI txtMusicComposer;

  [SerializeField]
  private PS_MusicTypeIndicator musicType;

  [SerializeField]
  [EnumIndex(typeof (SettingSaveData.E_BGM_SETTING))]
  private Image[] charaImages;

  /// <summary>
  /// Music id 0 marks the shuffle choice, which swaps the title text for a separate shuffle object
  /// and shows "---" as composer; any other id is looked up in the music table.
  /// </summary>
  private void _setTitle(SettingSaveData.E_BGM_SETTING settingType)
  {
    int musicId = int.Parse(Singleton<GameData>.Instance.SettingData.getBgmKey(settingType).Split('_')[0]);
    string title = "";
    string composer;
    if (musicId == 0)
    {
      this.txtMusicTitleShuffle.SetActive(true);
      this.txtMusicTitle.gameObject.SetActive(false);
      composer = "---";
    }
    else
    {
      this.txtMusicTitleShuffle.SetActive(false);
      this.txtMusicTitle.gameObject.SetActive(true);
      title = Singleton<GameData>.Instance.MusicTable.getTitle(musicId);
      composer = Singleton<GameData>.Instance.MusicTable.getComposer(musicId);
      this.txtMusicTitle.SetText(title);
    }
    this.txtMusicComposer.SetText(composer);
  }

  /// <summary>
  /// The third key field picks the indicator, e.g. a key ending in "_loop" shows LOOP.
  /// </summary>
  private void _setMusicType(SettingSaveData.E_BGM_SETTING settingType)
  {
    string[] keyParts = Singleton<GameData>.Instance.SettingData.getBgmKey(settingType).Split('_');
    this.musicType.changeIndicator(keyParts[2] switch
    {
      "onVo" => PS_MusicTypeIndicator.E_MUSIC_TYPE.ON_VOCAL,
      "offVo" => PS_MusicTypeIndicator.E_MUSIC_TYPE.OFF_VOCAL,
      "loop" => PS_MusicTypeIndicator.E_MUSIC_TYPE.LOOP
    });
  }

  /// <summary>
  /// All pictures are hidden first so only the slot's own picture shows; MAX has no picture and
  /// leaves every one hidden.
  /// </summary>
  private void _setCharaImage(SettingSaveData.E_BGM_SETTING settingType)
  {
    for (int index = 0; index < this.charaImages.Length; ++index)
      this.charaImages[index].enabled = false;
    if (settingType == SettingSaveData.E_BGM_SETTING.MAX)
      return;
    this.charaImages[(int) settingType].enabled = true;
  }

  public void changeSelect(SettingSaveData.E_BGM_SETTING settingType)
  {
    // The MAX slot only gets "---" texts and keeps the previous type indicator.
    if (settingType == SettingSaveData.E_BGM_SETTING.MAX)
    {
      this.txtMusicTitle.SetText("---");
      this.txtMusicComposer.SetText("---");
    }
    else
    {
      this._setTitle(settingType);
      this._setMusicType(settingType);
    }
    this._setCharaImage(settingType);
  }
}

/*
 * One button in the BGM settings column, either a slot that holds a chosen song or a reset button.
 * A slot shows its saved song in two matching sets of title text and type indicator, and opens the
 * song list at the current song when pressed. A reset button, marked by the MAX slot type, instead
 * pauses the scene and opens a confirmation window; confirming asks the menu to restore the puzzle
 * or main defaults, which then refreshes every button. Selecting a slot starts its title text
 * scrolling and deselecting stops it.
 */
using static MusicPlayerModel;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class PS_BtnSettingBgm : 
  MonoBehaviour,
  ISelectHandler,
  IEventSystemHandler,
  IDeselectHandler
{
  [SerializeField]
  private SettingSaveData.E_BGM_SETTING itemType;

  /// <summary>
  /// Decides which group of defaults a reset button restores; slot buttons use NONE.
  /// </summary>
  [SerializeField]
  private PS_BtnSettingBgm.E_RESET_TYPE resetType;

  [SerializeField]
  private PS_TextScroll txtTitle;

  [SerializeField]
  private GameObject goShuffle;

  [SerializeField]
  private PS_TextScroll txtTitleShuffle;

  [SerializeField]
  private PS_TextScroll txtTitleShuffleRTL;

  [SerializeField]
  private PS_MusicTypeIndicator typeIndicator;

  [SerializeField]
  private PS_TextScroll txtTitle2;

  [SerializeField]
  private GameObject goShuffle2;

  [SerializeField]
  private PS_TextScroll txtTitleShuffle2;

  [SerializeField]
  private PS_TextScroll txtTitleShuffleRTL2;

  [SerializeField]
  private PS_MusicTypeIndicator typeIndicator2;

  [SerializeField]
  private PS_BgmList bgmList;

  private PS_BgmSettingMenu menu;

  public SettingSaveData.E_BGM_SETTING ItemType => this.itemType;

  public PS_BtnSettingBgm.E_RESET_TYPE ResetType => this.resetType;

  /// <summary>
  /// Both text sets are updated together so they never show different songs. Id 0 shows the shuffle
  /// label in every shuffle text, left-to-right and right-to-left alike, and hides the normal
  /// titles; other ids show "title / composer".
  /// </summary>
  private void _setTitle(int id)
  {
    if (id == 0)
    {
      this.txtTitle.gameObject.SetActive(false);
      this.txtTitle2.gameObject.SetActive(false);
      this.goShuffle.SetActive(true);
      this.goShuffle2.SetActive(true);
      string label = Singleton<GameData>.Instance.getLabel("MUSIC_SHUFFLE");
      this.txtTitleShuffle.init(label);
      this.txtTitleShuffle2.init(label);
      this.txtTitleShuffleRTL.init(label);
      this.txtTitleShuffleRTL2.init(label);
    }
    else
    {
      this.txtTitle.gameObject.SetActive(true);
      this.txtTitle2.gameObject.SetActive(true);
      this.goShuffle.SetActive(false);
      this.goShuffle2.SetActive(false);
      string title = Singleton<GameData>.Instance.MusicTable.getTitle(id);
      string composer = Singleton<GameData>.Instance.MusicTable.getComposer(id);
      string text = title + " / " + composer;
      this.txtTitle.init(text);
      this.txtTitle2.init(text);
    }
  }

  private void _setMusicType()
  {
    // The key's third field gives the type, which both indicators receive.
    string[] keyParts = Singleton<GameData>.Instance.SettingData.getBgmKey(this.itemType).Split('_');
    PS_MusicTypeIndicator.E_MUSIC_TYPE type = keyParts[2] switch
    {
      "onVo" => PS_MusicTypeIndicator.E_MUSIC_TYPE.ON_VOCAL,
      "offVo" => PS_MusicTypeIndicator.E_MUSIC_TYPE.OFF_VOCAL,
      "loop" => PS_MusicTypeIndicator.E_MUSIC_TYPE.LOOP
    };
    this.typeIndicator.changeIndicator(type);
    this.typeIndicator2.changeIndicator(type);
  }

  /// <summary>
  /// Only the "Win_Confirm" window's left button triggers the reset; the right one just plays the
  /// cancel sound. Whatever was pressed, the scene is unpaused and the window closed, matching the
  /// pause done in open.
  /// </summary>
  private void _onWindowClick(GameObject go, int eType)
  {
    if (go.name == "Win_Confirm")
    {
      if ((int)GS_WindowMng.E_BTN_TYPE.L == eType)
      {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
        this.menu.resetBgmData(this.resetType);
      }
      else if ((int)GS_WindowMng.E_BTN_TYPE.R == eType)
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel");
    }
    Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>().unpause();
    Singleton<GS_WindowMng>.Instance.closeWindow();
  }

  public void init(PS_BgmSettingMenu menu)
  {
    this.menu = menu;
    this.setCurrentData();
  }

  public void update()
  {
    // Cancel closes the song list, but the list still gets its update call in the same frame.
    if (GameInput.getCancelKey())
    {
      Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel");
      this.close();
    }
    this.bgmList.update();
  }

  public void open()
  {
    // The MAX slot type marks a reset button rather than a song slot.
    bool isReset = this.itemType == SettingSaveData.E_BGM_SETTING.MAX;
    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
    if (isReset)
    {
      Dictionary<string, string> dicParam = new Dictionary<string, string>();
      string label = Singleton<GameData>.Instance.getLabel("SETTINGS_BGM_RESET_MSG");
      dicParam.Add(GS_WindowMng.KEY_TITLE, label);
      // The scene is paused while the window is up and unpaused again in _onWindowClick.
      Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>().pause();
      Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_Confirm", dicParam, this._onWindowClick);
    }
    else
    {
      // The key's first field is the current music id, so the list opens at the song already
      // chosen.
      int musicId = int.Parse(Singleton<GameData>.Instance.SettingData.getBgmKey(this.itemType).Split('_')[0]);
      this.bgmList.open(musicId);
    }
  }

  public void close() => this.bgmList.close();

  public void setCurrentData()
  {
    // Reset buttons have no saved key of their own, so there is nothing to show.
    if (this.itemType == SettingSaveData.E_BGM_SETTING.MAX)
      return;
    int id = int.Parse(Singleton<GameData>.Instance.SettingData.getBgmKey(this.itemType).Split('_')[0]);
    this._setTitle(id);
    this._setMusicType();
  }

  public void OnSelect(BaseEventData eventData)
  {
    // Reset buttons have no title text to scroll.
    if (this.resetType != PS_BtnSettingBgm.E_RESET_TYPE.NONE)
      return;
    // All six scrollers start, hidden ones included, so switching between shuffle and a song later
    // needs no restart.
    this.txtTitle.startScroll();
    this.txtTitle2.startScroll();
    this.txtTitleShuffle.startScroll();
    this.txtTitleShuffle2.startScroll();
    this.txtTitleShuffleRTL.startScroll();
    this.txtTitleShuffleRTL2.startScroll();
  }

  public void OnDeselect(BaseEventData eventData)
  {
    if (this.resetType != PS_BtnSettingBgm.E_RESET_TYPE.NONE)
      return;
    this.txtTitle.stopScroll();
    this.txtTitle2.stopScroll();
    this.txtTitleShuffle.stopScroll();
    this.txtTitleShuffle2.stopScroll();
    this.txtTitleShuffleRTL.stopScroll();
    this.txtTitleShuffleRTL2.stopScroll();
  }

  public enum E_RESET_TYPE
  {
    NONE,
    E_PUZZLE,
    E_MAIN,
  }
}

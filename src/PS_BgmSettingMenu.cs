/*
 * Runs the BGM settings page: a column of slot buttons, a detail panel for the highlighted slot,
 * and a song list that opens to pick a new song. init wires the buttons, fills the list from the
 * music table plus a shuffle entry, and subscribes to the list's choice event. update is driven
 * each frame by the owning scene: while the list is open it takes all input and blocks returning
 * to the main menu, otherwise keys move the highlight, adjust the scroll bar and refresh the
 * detail panel. A chosen song is written to the save data for the highlighted slot and shown at
 * once.
 */
using static MusicPlayerModel;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PS_BgmSettingMenu : MonoBehaviour
{
  [SerializeField]
  private PS_BgmSettingDetail detail;

  [SerializeField]
  private List<PS_BtnSettingBgm> items;

  [SerializeField]
  private PS_BgmList bgmList;

  [SerializeField]
  private Scrollbar scrollBar;

  [SerializeField]
  private Transform cursor;

  [SerializeField]
  private CP_DrawStyle drawStyle;

  /// <summary>
  /// Settings scene, used to block backing out while the list is open and to flag that BGM changed.
  /// </summary>
  private Settings scene;

  private SettingSaveData.E_BGM_SETTING currentSelect;
  [SerializeField]
  private Button btnSelect;

  /// <summary>
  /// Set once the scroll bar has been forced to the top; hide clears it so the next visit starts at
  /// the top again.
  /// </summary>
  private bool isInitScroll;

  /// <summary>
  /// Each table row becomes one list entry, locked when its save data isn't opened yet; the table's
  /// "Chara" value is unboxed as a byte before widening to int.
  /// </summary>
  private void _generateMusicList()
  {
    IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> tableData = Singleton<GameData>.Instance.MusicTable.getTableData();
    foreach (string key in tableData.Keys)
    {
      int id = int.Parse((string) tableData[key]["ID"]);
      string title = (string) tableData[key]["Title"];
      string composer = (string) tableData[key]["Composer"];
      int chara = (byte) tableData[key]["Chara"];
      string resKey = (string) tableData[key]["ResourceKey"];
      bool isLocked = !Singleton<GameData>.Instance.MusicSaveData.isOpen(key);
      MusicData musicData = new MusicData(id, composer, title, isLocked, resKey);
      this.bgmList.addItem(musicData, chara, isLocked);
    }
    // The shuffle entry has id 0, the same id the detail panel and buttons treat as shuffle, and
    // is added after all table songs; setupInitPos runs only once the list is complete.
    MusicData shuffleData = new MusicData(0, "", Singleton<GameData>.Instance.getLabel("MUSIC_SHUFFLE"), false, "00_0");
    this.bgmList.addItem(shuffleData, 0, false, true);
    this.bgmList.setupInitPos();
  }

  /// <summary>
  /// Called by the song list with the chosen key: saves it for the highlighted slot, refreshes and
  /// closes that slot's button, and marks the scene as having a changed BGM.
  /// </summary>
  private void onSetBgm(string key)
  {
    Singleton<GameData>.Instance.SettingData.setBgmKey(this.currentSelect, key);
    PS_BtnSettingBgm item = this.items.Where(x => x.ItemType == this.currentSelect).FirstOrDefault();
    item.setCurrentData();
    item.close();
    this.scene.IS_CHANGE_BGM = true;
    this.detail.changeSelect(this.currentSelect);
  }

  private void _initMenuItem()
  {
    for (int index = 0; index < this.items.Count; ++index)
      this.items[index].close();
  }

  private void _initScroll()
  {
    // If the bar already sits at the top the flag stays false and the check simply runs again next
    // frame.
    if ((double) this.scrollBar.value != 1.0)
    {
      this.isInitScroll = true;
      this.scrollBar.value = 1f;
    }
  }

  public bool IsOpenList => this.bgmList.IsOpen;

  public void init()
  {
    this.currentSelect = SettingSaveData.E_BGM_SETTING.PUZZLE_MIKU;
    this.isInitScroll = false;
    this.scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();
    for (int index = 0; index < this.items.Count; ++index)
      this.items[index].init(this);
    this.bgmList.init();
    // Subscribing after bgmList.init lets the list report choices back through onSetBgm.
    this.bgmList.onSetBgm += this.onSetBgm;
    this._initMenuItem();
    this._generateMusicList();
    this.cursor.position = this.btnSelect.transform.position;
    // Slot buttons are initialised before the list is filled, so their titles come straight from
    // save data and not from the list.
    this.detail.changeSelect(this.currentSelect);
  }

  public void update()
  {
    if (!this.isInitScroll)
      this._initScroll();
    if (this.bgmList.IsOpen)
    {
      this.scene.CanBackToMainMenu = false;
      this.bgmList.update();
    }
    else
    {
      this.scene.CanBackToMainMenu = true;
      // The A key acts as a click on the highlighted button, which opens that slot's song list or
      // the reset prompt.
      GS_Input.E_TYPE inputType = GameInput.getInputType();
      if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType))
      {
        this.btnSelect.onClick.Invoke();
      }
      else
      {
        Button refButton;
        GameMaster.navigateButtonRepeat(inputType, this.btnSelect, out refButton);
        if (refButton != this.btnSelect)
        {
          Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor");
          this.btnSelect = refButton;
          // Buttons past index 7 sit in the lower part of the page, so the bar jumps to the bottom
          // (0) for them and to the top (1) otherwise.
          if (this.items.IndexOf(this.btnSelect.GetComponent<PS_BtnSettingBgm>()) > 7)
            this.scrollBar.value = 0.0f;
          else
            this.scrollBar.value = 1f;
          this.currentSelect = this.btnSelect.GetComponent<PS_BtnSettingBgm>().ItemType;
          this.detail.changeSelect(this.currentSelect);
        }
      }
    }
    // The cursor follows the highlighted button every frame, including after mouse hover changes
    // it.
    this.cursor.position = this.btnSelect.transform.position;
  }

  public void show()
  {
    this.drawStyle.startActIn();
    this.btnSelect.Select();
  }

  public void hide()
  {
    this.isInitScroll = false;
    this.drawStyle.startActOut();
  }

  public void resetBgmData(PS_BtnSettingBgm.E_RESET_TYPE resetType)
  {
    if (resetType == PS_BtnSettingBgm.E_RESET_TYPE.E_PUZZLE)
      Singleton<GameData>.Instance.SettingData.initPuzzleBgm();
    else
      Singleton<GameData>.Instance.SettingData.initMainBgm();
    for (int index = 0; index < this.items.Count; ++index)
      this.items[index].setCurrentData();
  }

  public void decision() => this.btnSelect.onClick.Invoke();

  /// <summary>
  /// Mouse hover moves the highlight the same way keyboard navigation does; hovering the current
  /// button does nothing.
  /// </summary>
  public void onEnter(GameObject go, PointerEventData pointer)
  {
    if (this.btnSelect == go.GetComponent<Button>())
      return;
    Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor");
    this.btnSelect = go.GetComponent<Button>();
    this.currentSelect = this.btnSelect.GetComponent<PS_BtnSettingBgm>().ItemType;
    this.detail.changeSelect(this.currentSelect);
  }
}

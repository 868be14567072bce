/*
 * Runs the volume page with two rows, BGM and SE volume, indexed by the E_VOLUME enum in both the
 * items and volume arrays. Up and down move the highlight with wraparound, closing the old row,
 * opening the new one, moving the cursor and giving the new button UI focus. The highlighted row
 * then gets its own update each frame to handle left/right changes. Mouse hover over the objects
 * named "Bgm_Vol" or "Se_Vol" moves the highlight the same way.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PS_VolumeMenu : MonoBehaviour
{
  [SerializeField]
  private PS_BaseSettingMenuItem[] items;

  [SerializeField]
  private Transform cursor;

  [SerializeField]
  private CP_DrawStyle drawStyle;

  [SerializeField]
  private PS_VolumeSetting[] volume;

  /// <summary>
  /// Scene reference read in init.
  /// </summary>
  private Settings scene;

  /// <summary>
  /// Index into items and volume; init opens whatever value it holds at that point.
  /// </summary>
  private SettingSaveData.E_VOLUME currentSelect;
  [SerializeField]
  private Button btnSelect;

  private void _initMenuItem()
  {
    for (SettingSaveData.E_VOLUME index = SettingSaveData.E_VOLUME.BGM_VOL; index < SettingSaveData.E_VOLUME.MAX; ++index)
      this.items[(int) index].close();
  }

  /// <summary>
  /// Closes the old row before opening the new one, so only one row reacts to input at a time.
  /// </summary>
  private void _setSelect(SettingSaveData.E_VOLUME eVolume)
  {
    this.items[(int) this.currentSelect].close();
    this.currentSelect = eVolume;
    this.items[(int) this.currentSelect].open();
    this.cursor.position = this.items[(int) this.currentSelect].transform.position;
  }

  public void init()
  {
    this.scene = Singleton<GS_SceneMng>.Instance.getCurrentScene<Settings>();
    // Every row is initialised and then closed, so init leaves only the highlighted row open.
    for (SettingSaveData.E_VOLUME index = SettingSaveData.E_VOLUME.BGM_VOL; index < SettingSaveData.E_VOLUME.MAX; ++index)
      this.items[(int) index].init();
    this._initMenuItem();
    this.items[(int) this.currentSelect].open();
    this.cursor.position = this.items[(int) this.currentSelect].transform.position;
    this.btnSelect = this.items[(int) this.currentSelect].GetComponent<Button>();
    this.btnSelect.Select();
  }

  public void update()
  {
    GS_Input.E_TYPE inputType = GameInput.getInputType();
    if (GameInput.getKeyRepeat(GS_Input.E_KEY.UP, inputType))
    {
      Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor");
      this.items[(int) this.currentSelect].close();
      // Going up from BGM_VOL wraps to SE_VOL; going down from SE_VOL wraps back to BGM_VOL.
      --this.currentSelect;
      if (this.currentSelect < SettingSaveData.E_VOLUME.BGM_VOL)
        this.currentSelect = SettingSaveData.E_VOLUME.SE_VOL;
      this.items[(int) this.currentSelect].open();
      this.cursor.position = this.items[(int) this.currentSelect].transform.position;
      this.btnSelect = this.items[(int) this.currentSelect].GetComponent<Button>();
      this.btnSelect.Select();
    }
    else if (GameInput.getKeyRepeat(GS_Input.E_KEY.DOWN, inputType))
    {
      Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor");
      this.items[(int) this.currentSelect].close();
      ++this.currentSelect;
      if (this.currentSelect > SettingSaveData.E_VOLUME.SE_VOL)
        this.currentSelect = SettingSaveData.E_VOLUME.BGM_VOL;
      this.items[(int) this.currentSelect].open();
      this.cursor.position = this.items[(int) this.currentSelect].transform.position;
      this.btnSelect = this.items[(int) this.currentSelect].GetComponent<Button>();
      this.btnSelect.Select();
    }
    // Runs after navigation, so a row opened this frame already handles input.
    this.items[(int) this.currentSelect].update();
  }

  public void show() => this.drawStyle.startActIn();

  public void hide() => this.drawStyle.startActOut();

  /// <summary>
  /// Confirm is forwarded to the volume setting for the highlighted row, which steps its level
  /// upward with wraparound.
  /// </summary>
  public void decision() => this.volume[(int) this.currentSelect].decision();

  public void onEnter(GameObject go, PointerEventData pointer)
  {
    // Hovering the current button only gives it focus again.
    if (this.btnSelect == go.GetComponent<Button>())
    {
      this.btnSelect.Select();
    }
    else
    {
      // Objects with any other name are ignored.
      switch (go.name)
      {
        case "Bgm_Vol":
          this.btnSelect = go.GetComponent<Button>();
          this.btnSelect.Select();
          Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor");
          this._setSelect(SettingSaveData.E_VOLUME.BGM_VOL);
          break;
        case "Se_Vol":
          this.btnSelect = go.GetComponent<Button>();
          this.btnSelect.Select();
          Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor");
          this._setSelect(SettingSaveData.E_VOLUME.SE_VOL);
          break;
      }
    }
  }
}

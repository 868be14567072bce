/*
 * Edits one volume, BGM or SE depending on itemType, as an index into the matching Config volume
 * table. Every change goes through _setVolume, which updates the gauge, the number text, the save
 * data and the live audio volume together. update handles cancel and left/right steps while the
 * row is open, decision cycles the level, and onClock maps clicks on arrows and gauge icons to
 * levels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class PS_VolumeSetting : PS_BaseSettingMenuItem
{
  [SerializeField]
  private SettingSaveData.E_VOLUME itemType;

  [SerializeField]
  private PS_VolumeGuage volGuage;

  [SerializeField]
  private TextMeshProUGUI txtVol;

  /// <summary>
  /// Highest valid index into the chosen Config volume table, i.e. its length minus one.
  /// </summary>
  private int maxVol;

  private void _setupMaxVolVariable()
  {
    this.maxVol = this.itemType == SettingSaveData.E_VOLUME.BGM_VOL ? Config.game.VolumeBGM.Length - 1 : Config.game.VolumeSE.Length - 1;
  }

  private int _getVolume()
  {
    return Singleton<GameData>.Instance.SettingData.getVolume(this.itemType);
  }

  private void _setVolume(int vol)
  {
    this.volGuage.setVol(vol);
    this.txtVol.SetText(vol.ToString());
    // The level is saved as a table index; the audio manager gets the table value at that index.
    Singleton<GameData>.Instance.SettingData.setVolume(this.itemType, vol);
    if (this.itemType == SettingSaveData.E_VOLUME.BGM_VOL)
    {
      Singleton<GS_AudioMng>.Instance.setVolumeBgm(Config.game.VolumeBGM[vol]);
    }
    else
    {
      Singleton<GS_AudioMng>.Instance.setVolumeSe(Config.game.VolumeSE[vol]);
      // The SE row plays a sound on every change so the new level can be heard.
      Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor");
    }
  }

  public override void init()
  {
    this._setupMaxVolVariable();
    // init only shows the saved level and does not reapply it to the audio manager.
    int vol = this._getVolume();
    this.volGuage.setVol(vol);
    this.txtVol.SetText(vol.ToString());
  }

  public override void update()
  {
    GS_Input.E_TYPE inputType = GameInput.getInputType();
    if (GameInput.getCancelKey())
    {
      Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel");
      this.close();
    }
    else if (GameInput.getKeyRepeat(GS_Input.E_KEY.LEFT, inputType))
      this._setVolume(Mathf.Clamp(this.volGuage.CurrentVol - 1, 0, this.maxVol));
    else
    {
      if (!GameInput.getKeyRepeat(GS_Input.E_KEY.RIGHT, inputType))
        return;
      this._setVolume(Mathf.Clamp(this.volGuage.CurrentVol + 1, 0, this.maxVol));
    }
  }

  public void decision()
  {
    // Moves up one level and wraps to 0 past the top: with a table of 6, level 5 gives (6 + 5 + 1)
    // % 6 = 0 and level 2 gives 3.
    int length = this.itemType == SettingSaveData.E_VOLUME.BGM_VOL ? Config.game.VolumeBGM.Length : Config.game.VolumeSE.Length;
    int vol = (length + this.volGuage.CurrentVol + 1) % length;
    this._setVolume(vol);
  }

  public void onClock(GameObject go)
  {
    switch (go.name)
    {
      case "Select_Arrow_L":
        this._setVolume(Mathf.Clamp(this.volGuage.CurrentVol - 1, 0, this.maxVol));
        break;
      case "Select_Arrow_R":
        this._setVolume(Mathf.Clamp(this.volGuage.CurrentVol + 1, 0, this.maxVol));
        break;
      // Gauge icons and the min/max icons set fixed levels instead of stepping.
      case "GaugeIcon":
        this._setVolume(1);
        break;
      case "GaugeIcon_1":
        this._setVolume(2);
        break;
      case "GaugeIcon_2":
        this._setVolume(3);
        break;
      case "GaugeIcon_3":
        this._setVolume(4);
        break;
      case "GaugeIcon_4":
        this._setVolume(5);
        break;
      case "Volume_Icon_Min":
        this._setVolume(0);
        break;
      case "Volume_Icon_Max":
        this._setVolume(5);
        break;
    }
    // Focus goes back to this row after a click on one of its child objects.
    EventSystem.current.SetSelectedGameObject(this.gameObject);
  }
}

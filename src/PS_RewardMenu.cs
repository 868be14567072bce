/*
 * Runs the house level-up menu, which compares the saved stage clear count with the cost of the
 * next house level. On confirm it either raises and saves the house level and plays that level's
 * icon stamp animation, or opens a not-enough-clears window. init must run first to store the
 * scene and wire the draw-style callbacks. open and close start the CP_DrawStyle in and out
 * animations, and update reads input only in the PLAY state, with no window drawn and canPushBtn
 * set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PS_RewardMenu : MonoBehaviour
{
  [SerializeField]
  private Conf_House confHouse;
  [SerializeField]
  private TMPro.TextMeshProUGUI txtCurrentClear;
  [SerializeField]
  private TMPro.TextMeshProUGUI txtTotalStage;
  [SerializeField]
  private Button btnLvUp;
  [SerializeField]
  private GameObject goCompMsg;
  [SerializeField]
  private CP_DrawStyle drawStyle;
  [SerializeField]
  private PS_RewardIcon[] rewardIcons;
  [SerializeField]
  private GameObject goCursor;
  private MainMenu scene;
  private int currentClear;
  private int needClear;
  private bool canPushBtn;

  /// <summary>
  /// Set by open and cleared by the second callback that init passes to the draw style.
  /// </summary>
  public bool IsOpen { get; private set; }

  /// <summary>
  /// Refreshes currentClear and needClear from saved data, using the cost for the current house
  /// level. A cost of -1 marks the top level, which hides the button and cursor and shows the
  /// completion message. It also unlocks input, which is why the not-enough window handler calls it
  /// again.
  /// </summary>
  private void _checkClearStage()
  {
    this.currentClear = Singleton<GameData>.Instance.StageData.getClearCount();
    this.txtCurrentClear.SetText(this.currentClear.ToString());
    int totalStageCount = Singleton<GameData>.Instance.StageData.getTotalStageCount();
    this.txtTotalStage.SetText("/" + totalStageCount.ToString());
    byte houseLv = (byte)Singleton<GameData>.Instance.CommonData.getHouseLv();
    this.needClear = this.confHouse.getLvUpCost((int) houseLv);
    bool isMaxLv = this.needClear == -1;
    if (isMaxLv)
    {
      this.btnLvUp.gameObject.SetActive(false);
      this.btnLvUp.interactable = false;
      this.goCursor.SetActive(false);
    }
    this.canPushBtn = true;
    this.btnLvUp.GetComponent<Button>().enabled = true;
    this.goCompMsg.SetActive(isMaxLv);
    this.btnLvUp.Select();
  }

  /// <summary>
  /// Icon i shows the cost of level i and is stamped when i is below the house level; for example,
  /// at level 2, icons 0 and 1 are stamped. It is marked openable once the clear count reaches its
  /// cost.
  /// </summary>
  private void _setupRewardIcon()
  {
    int houseLv = Singleton<GameData>.Instance.CommonData.getHouseLv();
    for (int index = 0; index < this.rewardIcons.Length; ++index)
    {
      int needStar = this.confHouse.getLvUpCost(index);
      bool canOpen = this.currentClear >= needStar;
      bool isGet = index < houseLv;
      this.rewardIcons[index].init(this, needStar, canOpen, isGet);
    }
  }

  /// <summary>
  /// Both "On" and "Off" children must exist under the button, or Find returns null.
  /// </summary>
  private void _resizeButton()
  {
    RectTransform rtOn = this.btnLvUp.transform.Find("On").GetComponent<RectTransform>();
    RectTransform rtOff = this.btnLvUp.transform.Find("Off").GetComponent<RectTransform>();
    rtOff.sizeDelta = rtOn.sizeDelta;
  }

  /// <summary>
  /// Only the C button of Win_NotEnoughClear is handled: it refreshes state, which restores
  /// canPushBtn and the button, shows the cursor again and closes the window.
  /// </summary>
  private void _onWindowClick(GameObject go, int eType)
  {
    if (go.name != "Win_NotEnoughClear" || eType != (int)GS_WindowMng.E_BTN_TYPE.C)
      return;
    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", startForce: true);
    this._checkClearStage();
    this.goCursor.SetActive(true);
    Singleton<GS_WindowMng>.Instance.closeWindow();
  }

  public void init(MainMenu scene)
  {
    this.scene = scene;
    this.canPushBtn = true;
    this._checkClearStage();
    this._setupRewardIcon();
    this.drawStyle.hide();
    // The first callback reselects the level-up button and matches its image sizes; the second
    // clears IsOpen.
    this.drawStyle.setEvent(() =>
    {
      this.btnLvUp.Select();
      this._resizeButton();
    }, () => this.IsOpen = false);
  }

  public void update()
  {
    if (this.drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY || Singleton<GS_WindowMng>.Instance.isDrawWindow() || !this.canPushBtn)
      return;
    // The button is reselected every frame so focus cannot drift away while the menu is active.
    this.btnLvUp.Select();
    GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
    if (GameInput.getKeyDown(GS_Input.E_KEY.A, inputType))
    {
      if (!this.btnLvUp || !this.btnLvUp.interactable)
        return;
      // The press goes through the button's onClick listeners, the same path as a pointer click.
      this.btnLvUp.onClick?.Invoke();
    }
    else
    {
      if (!GameInput.getCancelKey())
        return;
      this.close();
    }
  }

  public void open()
  {
    this.IsOpen = true;
    this._checkClearStage();
    Singleton<GS_AudioMng>.Instance.loadAudioClip("SE_Stamp");
    this.drawStyle.startActIn();
  }

  /// <summary>
  /// Input is locked before the out animation starts so no press is handled while it plays.
  /// </summary>
  public void close()
  {
    Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", startForce: true);
    this.canPushBtn = false;
    this.btnLvUp.GetComponent<Button>().enabled = false;
    this.scene.closeRewardMenu();
    Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_Stamp");
    this.drawStyle.startActOut();
  }

  /// <summary>
  /// Reached through an icon's "Finish" event after a level-up, and canPushBtn stays false here.
  /// </summary>
  public void closeLvUp()
  {
    Singleton<GS_AudioMng>.Instance.unloadAudioClip("SE_Stamp");
    this.drawStyle.startActOut();
    this.scene.checkLvUp();
  }

  public void onButtonLvUp()
  {
    if (this.drawStyle.getState() != CP_DrawStyle.E_ACT_STATE.PLAY || !this.btnLvUp || !this.canPushBtn)
      return;
    Singleton<GS_AudioMng>.Instance.playSE("SE_Enter", startForce: true);
    // Input locks on both paths: after success until the menu reopens, after failure until
    // _onWindowClick calls _checkClearStage.
    bool canLvUp = this.currentClear >= this.needClear;
    this.canPushBtn = false;
    this.btnLvUp.GetComponent<Button>().enabled = false;
    if (canLvUp)
    {
      byte houseLv = (byte)Singleton<GameData>.Instance.CommonData.getHouseLv();
      // Clamp keeps the level within MaxLv; for example, level 2 with MaxLv 5 becomes 3, and at
      // MaxLv it stays put.
      byte newLv = (byte) Mathf.Clamp((int) houseLv + 1, 0, this.confHouse.MaxLv);
      Singleton<GameData>.Instance.CommonData.setHouseLv(newLv);
      // The icon for the new level is newLv - 1, for example going from 2 to 3 stamps icon 2; its
      // "Finish" event then calls closeLvUp.
      this.rewardIcons[(int) newLv - 1].getReward();
      Singleton<GameData>.Instance.saveData(GameData.E_DATA.U_COMMON);
    }
    else
    {
      Singleton<GS_WindowMng>.Instance.addLoadPrefab(GS_WindowMng.E_ADD_MODE.ADD, "Win_NotEnoughClear", null, this._onWindowClick);
      this.goCursor.SetActive(false);
    }
  }
}

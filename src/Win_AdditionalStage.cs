/*
 * A message window that forwards button numbers to the left, right or centre callbacks from
 * GS_WindowBase. It takes input only while its CP_DrawStyle is in the PLAY state. Start focuses
 * the default button and snaps the cursor onto it. update fires that button's onClick on A or
 * cancel, and Update slides the cursor between two points over 0.1 seconds while bMove is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Win_AdditionalStage : GS_WindowBase
{
  public int nBtnCount;
  public Button btnDefaulltSelect;
  [SerializeField]
  private GameObject goTitle;
  [SerializeField]
  private GameObject goMessage;
  private Button btnSelect;
  [SerializeField]
  private GameObject goCursor;
  public bool bMove;
  private float fAnimStartTime;
  private Vector2 vecStartPos;
  private Vector2 vecEndPos;

  private void Start()
  {
    if (this.btnDefaulltSelect)
    {
      this.btnSelect = this.btnDefaulltSelect;
      this.btnSelect.Select();
      this.btnSelect.animator.Play("Selected", 0, 1f);
      if (this.goCursor)
        this.goCursor.transform.localPosition = this.btnSelect.transform.localPosition;
    }
  }

  private void Update()
  {
    if (!this.goCursor || !this.bMove)
      return;
    // For example, 0.05 s after the start gives 0.5, halfway; Lerp clamps above 1 and the slide
    // ends there.
    float fRate = (Time.time - this.fAnimStartTime) / 0.1f;
    this.goCursor.transform.localPosition = Vector2.Lerp(this.vecStartPos, this.vecEndPos, fRate);
    if ((double) fRate < 1.0)
      return;
    this.bMove = false;
  }

  public override void onClickEscape()
  {
    if (!this.bEnableEscape)
      return;
    // Escape works in the PLAY state, or at any time when the draw style has no act type.
    if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState() && this.GetComponent<CP_DrawStyle>().getActType() != CP_DrawStyle.E_ACT_TYPE.NONE)
      return;
    Singleton<GS_WindowMng>.Instance.closeWindow(this.nPrevId);
  }

  /// <summary>
  /// 1 is left, 2 is right and 3 is centre, and any other value does nothing. Each callback gets
  /// this window and the same number.
  /// </summary>
  public void onClick(int nBtn)
  {
    if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState())
      return;
    if (2 == nBtn && this.onRightClick != null)
      this.onRightClick(this.gameObject, 2);
    if (1 == nBtn && this.onLeftClick != null)
      this.onLeftClick(this.gameObject, 1);
    if (3 != nBtn || this.onCenterClick == null)
      return;
    this.onCenterClick(this.gameObject, 3);
  }

  public void onClose()
  {
    if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState())
      return;
    // With no close callback set, the window closes itself back to nPrevId.
    if (this.onCloseClick != null)
      this.onCloseClick(this.gameObject, 0);
    else
      Singleton<GS_WindowMng>.Instance.closeWindow(this.nPrevId);
  }

  public override void update()
  {
    if (CP_DrawStyle.E_ACT_STATE.PLAY != this.GetComponent<CP_DrawStyle>().getState())
      return;
    GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
    // A and cancel both fire the focused button, so cancel acts as confirm in this window.
    if (!GameInput.getKeyDown(GS_Input.E_KEY.A, inputType) && !GameInput.getCancelKey() || !this.btnSelect)
      return;
    this.btnSelect.onClick?.Invoke();
  }

  public override void drawStart() => base.drawStart();

  public override void hideStart()
  {
    this.GetComponent<CP_DrawStyle>().getState();
    base.hideStart();
  }
}

/*
 * Shows one reward step: init sets the needed-star text, the can-open image and the clear stamp,
 * and getReward fires the Press animation. That animation calls execute by event name: "Stamp"
 * plays the stamp sound and "Finish" tells the menu passed to init to close.
 */
using UnityEngine;

public class PS_RewardIcon : MonoBehaviour, IGetChildEvent
{
  [SerializeField]
  private TMPro.TextMeshProUGUI txtNeedStar;
  [SerializeField]
  private GameObject goCanOpenImage;
  [SerializeField]
  private Animator animator;
  [SerializeField]
  private PS_ClearStamp stamp;
  private readonly int PRESS = Animator.StringToHash("Press");
  private PS_RewardMenu menu;

  public void init(PS_RewardMenu menu, int needStar, bool canOpen, bool isGet)
  {
    this.menu = menu;
    this.txtNeedStar.SetText(needStar.ToString());
    this.goCanOpenImage.SetActive(canOpen);
    this.stamp.setActive(isGet);
    this.stamp.setPosAndRot(needStar);
  }

  public void getReward() => this.animator.SetTrigger(this.PRESS);

  public void execute(string eventName)
  {
    if (eventName == "Stamp")
    {
      Singleton<GS_AudioMng>.Instance.playSE("SE_Stamp", startForce: true);
    }
    else
    {
      if (!(eventName == "Finish"))
        return;
      this.menu.closeLvUp();
    }
  }
}

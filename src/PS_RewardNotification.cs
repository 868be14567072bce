/*
 * Shows or hides a level-up notice through Animator bools. checkLvUp turns IsShow and IsShow_Fast
 * on once the saved clear count reaches the given cost, and turns only IsShow off when the count
 * falls short. A cost of -1 leaves both flags unchanged. hide and hideFast each clear one flag.
 */
using UnityEngine;

public class PS_RewardNotification : MonoBehaviour
{
  [SerializeField]
  private Animator animator;
  [SerializeField]
  private GameObject setActiveTarget;
  private static readonly int IS_SHOW = Animator.StringToHash("IsShow");
  private static readonly int IS_SHOW_FAST = Animator.StringToHash("IsShow_Fast");

  public void checkLvUp(int cost)
  {
    int clearCount = Singleton<GameData>.Instance.StageData.getClearCount();
    byte houseLv = (byte)Singleton<GameData>.Instance.CommonData.getHouseLv();
    if (cost == -1)
      return;
    if (!(clearCount < cost))
    {
      this.animator.SetBool(PS_RewardNotification.IS_SHOW, true);
      this.animator.SetBool(PS_RewardNotification.IS_SHOW_FAST, true);
    }
    else
      this.animator.SetBool(PS_RewardNotification.IS_SHOW, false);
  }

  public void hide() => this.animator.SetBool(PS_RewardNotification.IS_SHOW, false);

  public void hideFast() => this.animator.SetBool(PS_RewardNotification.IS_SHOW_FAST, false);
}

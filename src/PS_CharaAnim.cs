/*
 * Gives a character's Animator a fixed set of named motions. Each E_CHARA_ANIM value maps to a
 * precomputed parameter hash, and changeAnim fires it as a trigger; there are also helpers for the
 * IsIdle2 bool, the Speed float, direct state playback, seeking and freezing. The
 * RuntimeAnimatorController is loaded and released through GS_AddressablesMng under a key kept in
 * sbAnimKey, so a controller must be loaded before the other calls have any parameters to act on.
 * Animation events arrive in execute as strings, are parsed back into E_CHARA_ANIM and are passed
 * to whoever subscribed to onEndAnim. Releasing the controller or calling init drops all those
 * subscribers.
 */
using System;
using System.Text;
using UnityEngine;

public class PS_CharaAnim : MonoBehaviour, IGetChildEvent
{
    /// <summary>
    /// execute parses event names with Enum.Parse, so each member name here must match the event
    /// string sent by the animation exactly. NONE and MAX have no hash and resolve to the IDLE_1
    /// hash.
    /// </summary>
    public enum E_CHARA_ANIM
    {
        NONE,
        ANGER,
        APPEAR_UNDER,
        CHANGE_1,
        CHANGE_2,
        CHANGE_3,
        CHANGE_4,
        COMP,
        HANDS_UP,
        HAPPINESS,
        HINT,
        IDLE_1,
        IDLE_2,
        IDLE_3,
        IDLE_4,
        JOY,
        JUMP,
        LETS_GO,
        LINE_COMP,
        LISTENING,
        MISS,
        NOD,
        PAGE,
        RESULT_STAR_1,
        RESULT_STAR_2,
        RESULT_STAR_3,
        SADNESS,
        SCRATCH,
        SHAKE_HAND,
        SWAY_SIDE,
        SWAY_UP_DOWN,
        THINKING,
        WALK,
        NOD_LOOP,
        JOY_STOP,
        LINE_COMP_LOOP,
        PLAY_DATA_1,
        PLAY_DATA_2,
        PLAY_DATA_3,
        PLAY_DATA_4,
        /*=======================================*/
        MAX
    }

    // 상태 타입별 해시
    private static readonly int ANGER = Animator.StringToHash("Anger");
    /// <summary>
    /// changeAnim passes these hashes to SetTrigger, so each string must equal a trigger parameter
    /// name in the loaded controller, not merely a state name.
    /// </summary>
    private static readonly int APPEAR_UNDER = Animator.StringToHash("AppearUnder");
    private static readonly int CHANGE_1 = Animator.StringToHash("Change1");
    private static readonly int CHANGE_2 = Animator.StringToHash("Change2");
    private static readonly int CHANGE_3 = Animator.StringToHash("Change3");
    private static readonly int CHANGE_4 = Animator.StringToHash("Change4");
    private static readonly int COMP = Animator.StringToHash("Complete");
    private static readonly int HANDS_UP = Animator.StringToHash("HandsUp");
    private static readonly int HAPPINESS = Animator.StringToHash("Happiness");
    private static readonly int HINT = Animator.StringToHash("Hint");
    private static readonly int IDLE_1 = Animator.StringToHash("Idle1");
    private static readonly int IDLE_2 = Animator.StringToHash("Idle2");
    private static readonly int IDLE_3 = Animator.StringToHash("Idle3");
    private static readonly int IDLE_4 = Animator.StringToHash("Idle4");
    private static readonly int JOY = Animator.StringToHash("Joy");
    private static readonly int JUMP = Animator.StringToHash("Jump");
    private static readonly int LETS_GO = Animator.StringToHash("LetsGo");
    private static readonly int LINE_COMP = Animator.StringToHash("LineComplete");
    private static readonly int LISTENING = Animator.StringToHash("Listening");
    private static readonly int MISS = Animator.StringToHash("Miss");
    private static readonly int NOD = Animator.StringToHash("Nod");
    private static readonly int PAGE = Animator.StringToHash("Page");
    private static readonly int SADNESS = Animator.StringToHash("Sadness");
    private static readonly int SCRATCH = Animator.StringToHash("Scratch");
    private static readonly int SHAKE_HAND = Animator.StringToHash("ShakeHand");
    private static readonly int SWAY_SIDE = Animator.StringToHash("SwaySide");
    private static readonly int SWAY_UP_DOWN = Animator.StringToHash("SwayUpDown");
    private static readonly int THINKING = Animator.StringToHash("Thinking");
    private static readonly int WALK = Animator.StringToHash("Walk");

    // 추가모션
    private static readonly int NOD_LOOP = Animator.StringToHash("NodLoop");
    /// <summary>
    /// Extra loop and stop motions, mapped the same way as the hashes above.
    /// </summary>
    private static readonly int JOY_STOP = Animator.StringToHash("JoyStop");
    private static readonly int LINE_COMP_LOOP = Animator.StringToHash("LineComplete_Loop");

    // 앨범 데이터 재생
    private static readonly int PLAY_DATA_1 = Animator.StringToHash("PlayData_1");
    /// <summary>
    /// Album playback motions, mapped the same way as the others.
    /// </summary>
    private static readonly int PLAY_DATA_2 = Animator.StringToHash("PlayData_2");
    private static readonly int PLAY_DATA_3 = Animator.StringToHash("PlayData_3");
    private static readonly int PLAY_DATA_4 = Animator.StringToHash("PlayData_4");

    /// <summary>
    /// Assigned in the inspector; every method below dereferences it without a check.
    /// </summary>
    [SerializeField]
    private Animator animator;
    /// <summary>
    /// Holds the addressable key of the controller currently on the animator. Length 0 means
    /// nothing is loaded. It is created lazily on the first load.
    /// </summary>
    private StringBuilder sbAnimKey;

    /// <summary>
    /// Raised only from execute. Subscribers are cleared by init and by releaseAnimatorController.
    /// </summary>
    public event Action<E_CHARA_ANIM> onEndAnim;

    /// <summary>
    /// 애니메이션 상태 해시값 반환
    /// </summary>
    /// <param name="anim"></param>
    /// <returns></returns>
    private int _getStateHash(E_CHARA_ANIM anim)
    {
        int ret;
        // A switch gives a constant-time mapping. Any value without its own case, such as NONE,
        // MAX or an out-of-range cast, falls through to the default.
        switch (anim)
        {
            case E_CHARA_ANIM.ANGER:                // 화남 
                ret = ANGER;
                break;
            case E_CHARA_ANIM.APPEAR_UNDER:         // 아래에서 등장
                ret = APPEAR_UNDER;
                break;
            case E_CHARA_ANIM.CHANGE_1:             // 변신1 (해로운 자외선)
                ret = CHANGE_1;
                break;
            case E_CHARA_ANIM.CHANGE_2:             // 변신2 (방사능)
                ret = CHANGE_2;
                break;
            case E_CHARA_ANIM.CHANGE_3:             // 변신3 (유해화학물질)
                ret = CHANGE_3;
                break;
            case E_CHARA_ANIM.CHANGE_4:             // 변신4 (미세먼지)
                ret = CHANGE_4;
                break;
            case E_CHARA_ANIM.COMP:                 // 완료
                ret = COMP;
                break;
            case E_CHARA_ANIM.HANDS_UP:             // 만세
                ret = HANDS_UP;
                break;
            case E_CHARA_ANIM.HAPPINESS:            // 행복
                ret = HAPPINESS;
                break;
            case E_CHARA_ANIM.HINT:                 // 힌트 모션
                ret = HINT;
                break;
            case E_CHARA_ANIM.IDLE_1:               // 대기1
                ret = IDLE_1;
                break;
            case E_CHARA_ANIM.IDLE_2:               // 대기2
                ret = IDLE_2;
                break;
            case E_CHARA_ANIM.IDLE_3:               // 대기3
                ret = IDLE_3;
                break;
            case E_CHARA_ANIM.IDLE_4:               // 대기4
                ret = IDLE_4;
                break;
            case E_CHARA_ANIM.JOY:                  // 기쁨
                ret = JOY;
                break;
            case E_CHARA_ANIM.JUMP:                 // 좌우 점프
                ret = JUMP;
                break;
            case E_CHARA_ANIM.LETS_GO:              // 탐험하러 가자
                ret = LETS_GO;
                break;
            case E_CHARA_ANIM.LINE_COMP:            // 필름 완성
                ret = LINE_COMP;
                break;
            case E_CHARA_ANIM.LISTENING:            // 경청
                ret = LISTENING;
                break;
            case E_CHARA_ANIM.MISS:                 // 도움 못줌
                ret = MISS;
                break;
            case E_CHARA_ANIM.NOD:                  // 끄덕임
                ret = NOD;
                break;
            case E_CHARA_ANIM.PAGE:                 // 페이지 넘기기
                ret = PAGE;
                break;
            case E_CHARA_ANIM.SADNESS:              // 슬픔
                ret = SADNESS;
                break;
            case E_CHARA_ANIM.SCRATCH:              // 불편감 (긁기)
                ret = SCRATCH;
                break;
            case E_CHARA_ANIM.SHAKE_HAND:           // 악수
                ret = SHAKE_HAND;
                break;
            case E_CHARA_ANIM.SWAY_SIDE:            // 좌우로 의자춤
                ret = SWAY_SIDE;
                break;
            case E_CHARA_ANIM.SWAY_UP_DOWN:         // 위아래로 의자춤
                ret = SWAY_UP_DOWN;
                break;
            case E_CHARA_ANIM.THINKING:             // 생각
                ret = THINKING;
                break;
            case E_CHARA_ANIM.WALK:                 // 걷기
                ret = WALK;
                break;
            case E_CHARA_ANIM.NOD_LOOP:            // 끄덕임 루프
                ret = NOD_LOOP;
                break;
            case E_CHARA_ANIM.JOY_STOP:            // 기쁨 무한 루프
                ret = JOY_STOP;
                break;
            case E_CHARA_ANIM.LINE_COMP_LOOP:           // 필름 완성 루프
                ret = LINE_COMP_LOOP;
                break;
            case E_CHARA_ANIM.PLAY_DATA_1:
                ret = PLAY_DATA_1;
                break;
            case E_CHARA_ANIM.PLAY_DATA_2:
                ret = PLAY_DATA_2;
                break;
            case E_CHARA_ANIM.PLAY_DATA_3:
                ret = PLAY_DATA_3;
                break;
            case E_CHARA_ANIM.PLAY_DATA_4:
                ret = PLAY_DATA_4;
                break;

            // Falling back to IDLE_1 means a bad value still fires a valid trigger instead of an
            // unknown hash.
            default: ret = IDLE_1; break;
        }

        return ret;
    }

    public void init()
    {
        // Keeps the current state and parameter values when the GameObject is disabled, so
        // re-enabling it does not restart the controller from its default state.
        animator.keepAnimatorStateOnDisable = true;
        // Drops every handler, so anything subscribed before init is lost.
        onEndAnim = null;
    }

    /// <summary>
    /// 애니메이션 전환
    /// </summary>
    /// <param name="animType"></param>
    public void changeAnim(E_CHARA_ANIM animType)
    {
        var hash = _getStateHash(animType);
        // The trigger stays set until a transition in the controller consumes it. Two calls in the
        // same frame can therefore leave both triggers pending.
        animator.SetTrigger(hash);
    }

    /// <summary>
    /// 애니메이션 직접 출력
    /// </summary>
    /// <param name="stateName"></param>
    /// <param name="animSpeed"></param>
    /// <param name="normalizedTime"></param>
    public void playAnim(string stateName, float animSpeed = 1f, float normalizedTime = 0f)
    {
        // Speed is set before Play so the new state starts at the requested rate. For example,
        // playAnim("X", 2f, 0.5f) starts halfway through X at speed parameter 2.
        setAnimSpeed(animSpeed);
        // Playing by name on layer 0 jumps straight to the state and bypasses trigger-driven
        // transitions.
        animator.Play(stateName, 0, normalizedTime);
    }

    /// <summary>
    /// 대기 모션2 on/off
    /// </summary>
    /// <param name="isIdle2"></param>
    public void setBoolIdle2(bool isIdle2)
    {
        // Bool parameter polled by the controller. The puzzle and stage-select characters set it
        // after 10 seconds without input.
        animator.SetBool("IsIdle2", isIdle2);
    }

    public void setAnimSpeed(float speed)
    {
        // This is the "Speed" animator parameter, not animator.speed, which pauseAnim and
        // unpauseAnim change separately.
        animator.SetFloat("Speed", speed);
    }

    public float getAnimSpeed()
    {
        return animator.GetFloat("Speed");
    }

    public void setPlayTime(float time)
    {
        // Uses the state currently playing on layer 0. If a trigger was set this frame but its
        // transition has not run yet, this is still the previous state.
        int nameHash = animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
        // Restarts that same state at a normalized time, so 0.5 lands halfway through one cycle.
        animator.Play(nameHash, 0, time);
    }

    public void pauseAnim()
    {
        // animator.speed 0 freezes every layer without touching parameters. unpauseAnim restores
        // exactly 1, not any earlier value.
        animator.speed = 0f;
    }

    public void unpauseAnim()
    {
        animator.speed = 1f;
    }

    /// <summary>
    /// 진행도 
    /// </summary>
    /// <returns></returns>
    public float getNormalizedTime()
    {
        // 현재 애니메이션 정보 넘겨주기.
        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    /// <summary>
    /// 애니매이터 로드 
    /// </summary>
    /// <param name="animName"></param>
    public void loadAnimatorController(string animName)
    {
        sbAnimKey ??= new StringBuilder();
        // A non-empty key means another controller is still held. Releasing it first frees that
        // addressable and clears the buffer; otherwise Append would concatenate the two names into
        // a wrong key.
        if (sbAnimKey.Length != 0)
        {
            releaseAnimatorController();
        }

        sbAnimKey.Append(animName);
        // load runs before getData with the same key, so the asset is fetched before it is looked
        // up.
        SingletonMono<GS_AddressablesMng>.Instance.load(sbAnimKey.ToString());
        // The "as" cast yields null if the asset is not a RuntimeAnimatorController, which leaves
        // the animator without a controller.
        var animatorController = SingletonMono<GS_AddressablesMng>.Instance.getData(sbAnimKey.ToString()) as RuntimeAnimatorController;

        animator.runtimeAnimatorController = animatorController;
    }

    public void releaseAnimatorController()
    {
        // Returns early when nothing is loaded, so calling it twice is harmless once the key
        // buffer exists.
        if (sbAnimKey.Length == 0) return;

        // Subscribers are dropped together with the controller. Callers must subscribe again after
        // every load.
        onEndAnim = null;
        animator.speed = 1f;
        // The controller is detached from the animator before its addressable is released.
        animator.runtimeAnimatorController = null;
        SingletonMono<GS_AddressablesMng>.Instance.release(sbAnimKey.ToString());
        sbAnimKey.Clear();
    }

    public void execute(string eventName)
    {
        // With no subscribers the event name is not parsed at all, so unknown names are only a
        // problem when someone is listening.
        if (onEndAnim == null)
        {
            return;
        }

        // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not an
        // E_CHARA_ANIM member.
        var animType = (E_CHARA_ANIM)Enum.Parse(typeof(E_CHARA_ANIM), eventName);
        onEndAnim(animType);
    }
}

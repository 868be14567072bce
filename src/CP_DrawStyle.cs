using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays IN and OUT effects for one object. Outside an effect the component stays disabled, so
/// Update runs only while a timed effect is in progress.
/// </summary>
public class CP_DrawStyle : MonoBehaviour
{
    // The wait/in/play/out state of the animation.
    public enum E_ACT_STATE
    {
        WAIT = 0,
        ACT_IN,
        PLAY,
        ACT_OUT,
        MAX,
    }

    // The IN/OUT type of the animation
    public enum E_ACT_TYPE
    {
        IN = 0,           // IN.
        OUT,              // OUT.
        MAX,
        OPEN = IN, DRAW_START = IN, HIDE = OUT,     // 別名.
        NONE = MAX + 1, ACT_TYPE_NONE, MANUAL,
    }

    // E_ACT_STATE / E_ACT_TYPE の別名.
    public static class E_State { public const E_ACT_STATE E_OUTED = E_ACT_STATE.WAIT; }
    public static class E_DRAW_ACT_TYPE { public const E_ACT_TYPE DRAW = E_ACT_TYPE.IN; }

    public enum E_ANIM_TYPE
    {
        ZOOM = 0,
        FADE,
        MOVE,
        ZOOM_FADE,
        MOVE_FADE,
        ANIMATOR,
        TRANSITION,
        MAX,
    }

    public enum E_INTER_TYPE
    {
        LINEAR = 0,
        BEZIERS,
        MAX,
    }

    public enum E_ANIM_MOVE_DIR
    {
        UP = 0,
        DOWN,
        LEFT,
        RIGHT,
        MAX,
    }

    // Callback when IN is complete.
    public delegate void OnInComplete();
    // Callback when OUT is complete.
    public delegate void OnOutComplete();

    /// <summary>
    /// WAIT means hidden, ACT_IN and ACT_OUT mean running, PLAY means fully shown. isDrawAnim is
    /// true only in ACT_IN or ACT_OUT.
    /// </summary>
    private E_ACT_STATE eState = E_ACT_STATE.WAIT;
    private E_ACT_TYPE eActType = E_ACT_TYPE.OUT;
    /// <summary>
    /// Progress value from 0 (hidden) to 1 (shown). It is kept between effects, so a new effect
    /// starts from wherever the last one stopped.
    /// </summary>
    private float fTimeValue = 0;
    /// <summary>
    /// Progress at the moment the current effect started. IN lerps from it up to 1, OUT lerps from
    /// 0 up to it.
    /// </summary>
    private float fTimeValueStart = 0;
    /// <summary>
    /// Time.time at which the effect begins, including the delay. Before that time the progress
    /// ratio is negative and no frame is applied.
    /// </summary>
    private float fAnimStartTime = 0;
    private Vector3 vecPos;
    /// <summary>
    /// The IN effect looks up a scene object by this name to size MOVE distances. Awake throws if a
    /// UI object has no such object in the scene.
    /// </summary>
    private string CANVAS_NAME = "Common_Canvas";
    private Rect rectCanvas;
    private Animator animator;

    private OnInComplete onInComplete;
    private OnOutComplete onOutComplete;

    /// <summary>
    /// Effect length in seconds. It divides the elapsed time, so zero gives an infinite or NaN
    /// ratio.
    /// </summary>
    public float fAnimTime;

    // Animator Controller in case of E_ANIM_TYPE.ANIMATOR.
    public RuntimeAnimatorController animController;

    public Material material;
    public Image transitionTarget;

    // IN Animator.
    public E_ANIM_TYPE eAnimType_in;
    public E_ANIM_MOVE_DIR eAnimMoveDir_in;
    public E_INTER_TYPE eInterType_in;
    public float fDilayTime_in;
    public float fInter_in;

    // OUT page.
    public E_ANIM_TYPE eAnimType_out;
    public E_ANIM_MOVE_DIR eAnimMoveDir_out;
    public E_INTER_TYPE eInterType_out;
    public float fInter_out;
    public float fDilayTime_out;

    // Use this for initialization.
    private void Awake()
    {
        eState = E_ACT_STATE.WAIT;
        eActType = E_ACT_TYPE.OUT;

        // If it is UI.
        if (null != this.GetComponent<RectTransform>())
        {
            // Store the base position.
            vecPos = this.GetComponent<RectTransform>().anchoredPosition;
            // Finds the size of the canvas.
            rectCanvas = GameObject.Find(CANVAS_NAME).GetComponent<RectTransform>().rect;
        }
        else
        {
            // Store the base position.
            vecPos = this.GetComponent<Transform>().localPosition;
            // Prepare the canvas.
            rectCanvas = new Rect(0, 0, 6.6f, 15.0f);
        }

        // Retrieve the Animator component.
        if (animController != null)
        {
            // Only needed for the ANIMATOR type. startActIn and startActOut call SetTrigger on
            // this field without a null check, so ANIMATOR also requires animController.
            animator = GetComponent<Animator>();
            if (animator == null)
            {
                animator = gameObject.AddComponent<Animator>() as Animator;
            }

            // Specify the Animator Controller.
            animator.runtimeAnimatorController = animController;
        }

        // Apply the transition material.
        if (material != null)
        {
            // transitionTarget must be set whenever material is set, or this throws.
            transitionTarget.material = material;
        }

        // Last value -> Current/Precurrent.
        fTimeValueStart = 1.0f;
        // Objects start hidden. The first IN therefore runs the full range from 0 to 1.
        fTimeValue = 0.0f;

        // I don't want to use the Update function.
        this.enabled = false;
    }

    // Use this for initialization.
    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // ANIMATOR types do nothing per frame. The Animator must call onInAnimEnd or onOutAnimEnd
        // to finish the effect.
        if (E_ACT_TYPE.IN == eActType)
        {
            switch (eAnimType_in)
            {
                case E_ANIM_TYPE.ANIMATOR:
                    break;

                case E_ANIM_TYPE.TRANSITION:
                    _updateTransition();
                    break;

                default:
                    _updateNonAnimator();
                    break;
            }
        }
        else
        {
            switch (eAnimType_out)
            {
                case E_ANIM_TYPE.ANIMATOR:
                    break;

                case E_ANIM_TYPE.TRANSITION:
                    _updateTransition();
                    break;

                default:
                    _updateNonAnimator();
                    break;
            }
        }
    }

    // Update the transition type.
    private void _updateTransition()
    {
        switch (eState)
        {
            case E_ACT_STATE.ACT_IN:
                {
                    // Elapsed time as a fraction of fAnimTime. For example, fAnimTime 0.5 and 0.25
                    // s past the start gives 0.5. The value is negative during the delay.
                    float clac = (Time.time - fAnimStartTime) / fAnimTime;
                    if (0.0f <= clac)
                    {
                        // Start and End animation interpolation.
                        fTimeValue = Mathf.Lerp(fTimeValueStart, 1.0f, clac);

                        // It's over.
                        if (1.0f <= clac)
                        {
                            // Assigned but not read afterward. Mathf.Lerp already clamps t, so
                            // fTimeValue is exactly 1 here.
                            clac = 1.0f;

                            // The action is over.
                            eState = E_ACT_STATE.PLAY;

                            // I don't want to use the Update function.
                            this.enabled = false;

                            // Callback call.
                            if (null != onInComplete)
                            {
                                // The callback runs before the final frame is applied below. A
                                // callback that restarts an effect sees the end state only after
                                // this frame.
                                onInComplete();
                            }
                        }

                        // Update the animation.
                        _updateTransitionAct(fTimeValue);
                    }
                }
                break;

            case E_ACT_STATE.ACT_OUT:
                {
                    // Remaining time as a fraction, going from 1 down to 0. During the delay it is
                    // above 1 and the frame is skipped.
                    float clacOut = (fAnimTime - (Time.time - fAnimStartTime)) / fAnimTime;

                    if (1.0f >= clacOut)
                    {
                        // Out animation interpolation
                        fTimeValue = Mathf.Lerp(0.0f, fTimeValueStart, clacOut);

                        // It's over.
                        if (clacOut <= 0.0f)
                        {
                            clacOut = 0.0f;

                            // Disable the moving object.
                            this.gameObject.SetActive(false);

                            // The action is over.
                            eState = E_ACT_STATE.WAIT;

                            // I don't want to use the Update function.
                            this.enabled = false;

                            // Callback call.
                            if (null != onOutComplete)
                            {
                                // The object is already inactive when this callback runs.
                                onOutComplete();
                            }
                        }

                        // Update the animation.
                        _updateTransitionAct(fTimeValue);
                    }
                }
                break;

            default:
                break;
        }
    }

    // Update the animation.
    private void _updateNonAnimator()
    {
        switch (eState)
        {
            case E_ACT_STATE.ACT_IN:
                {
                    // Same timing as the transition path. Negative values mean the delay is still
                    // running.
                    float clac = (Time.time - fAnimStartTime) / fAnimTime;
                    if (0.0f <= clac)
                    {
                        // Start and End animation interpolation.
                        fTimeValue = Mathf.Lerp(fTimeValueStart, 1.0f, clac);

                        // It's over.
                        if (1.0f <= clac)
                        {
                            clac = 1.0f;

                            // The action is over.
                            eState = E_ACT_STATE.PLAY;

                            // I don't want to use the Update function.
                            this.enabled = false;

                            // Callback call.
                            if (null != onInComplete)
                            {
                                onInComplete();
                            }
                        }

                        // Update the animation.
                        _updateAct(fTimeValue);
                    }
                }
                break;

            case E_ACT_STATE.ACT_OUT:
                {
                    // For example, fAnimTime 1 and 0.3 s elapsed gives 0.7. The object then shows
                    // at 70% of its progress at the start.
                    float clacOut = (fAnimTime - (Time.time - fAnimStartTime)) / fAnimTime;

                    if (1.0f >= clacOut)
                    {
                        // Out animation interpolation
                        fTimeValue = Mathf.Lerp(0.0f, fTimeValueStart, clacOut);

                        // It's over.
                        if (clacOut <= 0.0f)
                        {
                            clacOut = 0.0f;

                            // Disable the moving object.
                            this.gameObject.SetActive(false);

                            // The action is over.
                            eState = E_ACT_STATE.WAIT;

                            // I don't want to use the Update function.
                            this.enabled = false;

                            // Callback call.
                            if (null != onOutComplete)
                            {
                                onOutComplete();
                            }
                        }

                        // Update the animation.
                        _updateAct(fTimeValue);
                    }
                }
                break;

            default:
                break;
        }
    }

    // Transition Update the behavior.
    private void _updateTransitionAct(float fValue)
    {
        E_ANIM_TYPE eAnimType;
        E_INTER_TYPE eInterType;
        if (E_ACT_TYPE.IN == eActType)
        {
            eAnimType = eAnimType_in;
            eInterType = eInterType_in;
        }
        else
        {
            eAnimType = eAnimType_out;
            eInterType = eInterType_out;
        }
        
        float fValueTmp = fValue;

        if (E_INTER_TYPE.BEZIERS == eInterType)
        {
            float fInter;
            if (E_ACT_TYPE.IN == eActType)
            {
                fInter = fInter_in;
            }
            else
            {
                fInter = fInter_out;
            }
            fValueTmp = (GS_Math.getBezPoint(0.0f, fInter, 1.0f, fValueTmp));
        }
        // The shader's _Transition runs opposite to progress, so fully shown gives 0.
        material.SetFloat("_Transition", 1 - fValueTmp);
    }

    // Update the behavior.
    private void _updateAct(float fValue)
    {
        E_ANIM_TYPE eAnimType;
        E_ANIM_MOVE_DIR eAnimMoveDir;
        E_INTER_TYPE eInterType;
        if (E_ACT_TYPE.IN == eActType)
        {
            eAnimType = eAnimType_in;
            eAnimMoveDir = eAnimMoveDir_in;
            eInterType = eInterType_in;
        }
        else
        {
            eAnimType = eAnimType_out;
            eAnimMoveDir = eAnimMoveDir_out;
            eInterType = eInterType_out;
        }

        // Activity time processing.
        float fValueTmp;
        if ((E_ANIM_TYPE.MOVE == eAnimType) || (E_ANIM_TYPE.MOVE_FADE == eAnimType))
        {
            // MOVE types use the inverted value, which is the offset from the base position. At
            // full progress the offset is 0, so the object sits at vecPos.
            fValueTmp = 1.0f - fValue;
        }
        else
        {
            fValueTmp = fValue;
        }

        // Acquisition of RectTransform
        RectTransform rt = this.GetComponent<RectTransform>();

        // The curve uses control point fInter between 0 and 1, which reshapes easing but keeps the
        // endpoints.
        if (E_INTER_TYPE.BEZIERS == eInterType)
        {
            float fInter;
            if (E_ACT_TYPE.IN == eActType)
            {
                fInter = fInter_in;
            }
            else
            {
                fInter = fInter_out;
            }
            fValueTmp = (GS_Math.getBezPoint(0.0f, fInter, 1.0f, fValueTmp));
        }

        switch (eAnimType)
        {
            // Zoom in and out of the range.
            case E_ANIM_TYPE.ZOOM:          // Zoom in and out of the range.
            case E_ANIM_TYPE.ZOOM_FADE:     // Zoom in or out applied.
                {
                    // UI?
                    if (null != rt)
                    {
                        // Scale follows progress directly. Progress 0 gives zero scale, so the
                        // object is invisible.
                        rt.localScale = GS_Utility.setVector(fValueTmp, fValueTmp, 1.0f);
                        rt.anchoredPosition = vecPos;
                    }
                    else
                    {
                        this.transform.localScale = GS_Utility.setVector(fValueTmp, fValueTmp, 1.0f);
                        this.transform.localPosition = vecPos;
                    }

                    // Also fade for the ZOOM_FADE type.
                    if (E_ANIM_TYPE.ZOOM_FADE == eAnimType)
                    {
                        CanvasGroup cg = this.GetComponent<CanvasGroup>();
                        // A CanvasGroup is required for fade types. The code does not check for
                        // it.
                        cg.alpha = fValueTmp;
                        if (null != rt)
                        {
                            rt.anchoredPosition = vecPos;
                        }
                        else
                        {
                            this.transform.localPosition = vecPos;
                        }
                    }
                }
                break;

            // Fade in and fade out.
            case E_ANIM_TYPE.FADE:
                {
                    // Update the Alpha value of the CanvasGroup component
                    CanvasGroup cg = this.GetComponent<CanvasGroup>();
                    cg.alpha = fValueTmp;

                    // Reset the position
                    if (null != rt)
                    {
                        rt.anchoredPosition = vecPos;
                    }
                    else
                    {
                        this.transform.localPosition = vecPos;
                    }
                }
                break;

            // move.
            case E_ANIM_TYPE.MOVE:
                {
                    // Calculate the screen size.
                    float moveWidth = rectCanvas.width * fValueTmp;
                    float moveHeight = rectCanvas.height * fValueTmp;

                    // Update.
                    if (null != rt)
                    {
                        rt.anchoredPosition = _calcMovePos(true, eAnimMoveDir, moveWidth, moveHeight);
                    }
                    else
                    {
                        this.transform.localPosition = _calcMovePos(false, eAnimMoveDir, moveWidth, moveHeight);
                    }
                }
                break;

            // move + Fade in and fade out.
            case E_ANIM_TYPE.MOVE_FADE:
                {
                    // Calculate the screen size.
                    float moveWidth = rectCanvas.width / 4 * fValueTmp;
                    float moveHeight = rectCanvas.height / 4 * fValueTmp;

                    // Update.
                    if (null != rt)
                    {
                        rt.anchoredPosition = _calcMovePos(true, eAnimMoveDir, moveWidth, moveHeight);
                    }
                    else
                    {
                        this.transform.localPosition = _calcMovePos(false, eAnimMoveDir, moveWidth, moveHeight);
                    }

                    // Update the Alpha value of the CanvasGroup component
                    if (E_ANIM_TYPE.MOVE_FADE == eAnimType)
                    {
                        CanvasGroup cg = this.GetComponent<CanvasGroup>();
                        // Alpha is inverted back from the offset value, so it equals progress.
                        cg.alpha = 1 - fValueTmp;
                    }
                }
                break;

            default:
                break;
        }
    }

    // Location information for the move.
    private Vector3 _calcMovePos(bool existRectTransform, E_ANIM_MOVE_DIR eDir, float fW, float fH)
    {
        Vector3 vecAns;

        if (true == existRectTransform)
        {
            switch (eDir)
            {
                case E_ANIM_MOVE_DIR.UP:
                    vecAns = vecPos + (GS_Utility.setVector(0, fH, 0));
                    break;

                case E_ANIM_MOVE_DIR.DOWN:
                    vecAns = vecPos + (GS_Utility.setVector(0, -fH, 0));
                    break;

                case E_ANIM_MOVE_DIR.LEFT:
                    vecAns = vecPos + (GS_Utility.setVector(-fW, 0, 0));
                    break;

                case E_ANIM_MOVE_DIR.RIGHT:
                    vecAns = vecPos + (GS_Utility.setVector(fW, 0, 0));
                    break;

                default:
                    // No valid direction moves the object to the origin instead of keeping vecPos.
                    vecAns = Vector3.zero;
                    break;
            }
        }
        else
        {
            switch (eDir)
            {
                case E_ANIM_MOVE_DIR.UP:
                    vecAns = vecPos + (GS_Utility.setVector(0, fH, 0));
                    break;

                case E_ANIM_MOVE_DIR.DOWN:
                    vecAns = vecPos + (GS_Utility.setVector(0, -fH, 0));
                    break;

                case E_ANIM_MOVE_DIR.LEFT:
                    // Without a RectTransform, horizontal moves use the height measure fH, not fW.
                    // With the 6.6 by 15 fallback from Awake, a full slide is 15 units on every
                    // axis.
                    vecAns = vecPos + (GS_Utility.setVector(-fH, 0, 0));
                    break;

                case E_ANIM_MOVE_DIR.RIGHT:
                    vecAns = vecPos + (GS_Utility.setVector(fH, 0, 0));
                    break;

                default:
                    vecAns = Vector3.zero;
                    break;
            }
        }

        return vecAns;
    }

    // Register the completion callbacks.
    public void setEvent(OnInComplete inComp, OnOutComplete outComp)
    {
        onInComplete = inComp;
        onOutComplete = outComp;
    }

    // Start.
    public bool startActIn()
    {
        // Act.
        eActType = E_ACT_TYPE.IN;
        // startActIn can be called mid-OUT. It continues from the current fTimeValue instead of
        // restarting from 0.
        eState = E_ACT_STATE.ACT_IN;

        // Activate the object.
        this.gameObject.SetActive(true);

        // Enabled to handle updates.
        this.enabled = true;

        // Animation setup.
        if (E_ANIM_TYPE.ANIMATOR == eAnimType_in)
        {
            // In/Out Animation triggers exist.
            animator.SetTrigger("Open");
        }
        else if (E_ANIM_TYPE.TRANSITION == eAnimType_in)
        {
            fAnimStartTime = Time.time + fDilayTime_in;
            fTimeValueStart = fTimeValue;
            _updateTransitionAct(fTimeValueStart);   // Start position control.
        }
        else
        {
            // Start the animation timer.
            fAnimStartTime = Time.time + fDilayTime_in;

            // Last value -> Current/Precurrent.
            fTimeValueStart = fTimeValue;

            // Start position control.
            _updateAct(fTimeValueStart);
        }

        return true;
    }

    // Finish.
    public bool startActOut()
    {
        // Act.
        eActType = E_ACT_TYPE.OUT;
        // The object is not deactivated here. That happens only when the OUT effect finishes.
        eState = E_ACT_STATE.ACT_OUT;

        // Enabled to handle updates.
        this.enabled = true;

        // Animation setup.
        if (E_ANIM_TYPE.ANIMATOR == eAnimType_out)
        {
            // In/Out Animation triggers exist.
            animator.SetTrigger("Close");
        }
        else if (E_ANIM_TYPE.TRANSITION == eAnimType_out)
        {
            fAnimStartTime = Time.time + fDilayTime_out;
            fTimeValueStart = fTimeValue;
            _updateTransitionAct(fTimeValueStart);   // Start position control.
        }
        else
        {
            // Start the animation timer.
            fAnimStartTime = Time.time + fDilayTime_out;

            // Last value -> Current/Precurrent.
            fTimeValueStart = fTimeValue;

            // Start position control.
            _updateAct(fTimeValueStart);
        }

        return true;
    }

    // Preset animation if you want to activate it manually.
    public void setup(float fAnimTime, E_ANIM_TYPE eAnimType, E_INTER_TYPE eInterType = E_INTER_TYPE.LINEAR, float fDilay = 0.0f, float fInter = 0.2f, E_ANIM_MOVE_DIR eMoveDir = E_ANIM_MOVE_DIR.UP)
    {
        // The OUT side reuses the IN settings, with the same delay and curve control 1 - fInter.
        // For example, fDilay 0.2 and fInter 0.2 give an OUT delay of 0.2 and a control point of
        // 0.8.
        setup(fAnimTime, eAnimType, eMoveDir, eInterType, fDilay, fInter, eAnimType, eMoveDir, eInterType, fDilay, 1.0f - fInter);
    }

    // Preset animation if you want to activate it manually.
    public void setup(float fAnimTime, E_ANIM_TYPE eAnimTypeIn, E_ANIM_MOVE_DIR eMoveDirIn, E_INTER_TYPE eInterTypeIn, float fDilayTime_in, float fInterIn, E_ANIM_TYPE eAnimTypeOut, E_ANIM_MOVE_DIR eMoveDirOut, E_INTER_TYPE eInterTypeOut, float fDilayTime_out, float fInterOut)
    {
        // Specify animation time.
        this.fAnimTime = fAnimTime;

        // IN page.
        eAnimType_in = eAnimTypeIn;
        eAnimMoveDir_in = eMoveDirIn;
        eInterType_in = eInterTypeIn;
        this.fDilayTime_in = fDilayTime_in;
        fInter_in = fInterIn;

        // OUT page.
        eAnimType_out = eAnimTypeOut;
        eAnimMoveDir_out = eMoveDirOut;
        eInterType_out = eInterTypeOut;
        this.fDilayTime_out = fDilayTime_out;
        fInter_out = fInterOut;
    }

    // The current act type.
    public E_ACT_TYPE getActType()
    {
        return eActType;
    }

    // The current act state.
    public E_ACT_STATE getState()
    {
        return eState;
    }

    // Whether the animation is doing.
    public bool isDrawAnim()
    {
        return (E_ACT_STATE.ACT_IN == eState || E_ACT_STATE.ACT_OUT == eState) ? true : false;
    }

    // Normal output without processing the animation.
    public void draw()
    {
        // Last value -> Initialization.
        fTimeValue = fTimeValueStart = 1.0f;

        // Start position control.
        _updateAct(fTimeValue);

        // Make the object into an enablement state.
        this.gameObject.SetActive(true);

        // Reset the alpha.
        if (this.GetComponent<CanvasGroup>())
        {
            // This covers MOVE and ZOOM types that left a CanvasGroup partly faded.
            this.GetComponent<CanvasGroup>().alpha = 1.0f;
        }

        // The action is over.
        eState = E_ACT_STATE.PLAY;
        eActType = E_ACT_TYPE.IN;

        // I don't want to use the Update function.
        this.enabled = false;
    }

    // Hide states without animation.
    public void hide()
    {
        // Last value -> Initialization.
        fTimeValue = fTimeValueStart = 0.0f;

        // The action is over.
        eState = E_ACT_STATE.WAIT;
        // eActType is set before _updateAct, so the hidden pose uses the OUT settings.
        eActType = E_ACT_TYPE.OUT;

        // Start position control.
        _updateAct(fTimeValue);

        // Make the object into a disabled state.
        this.gameObject.SetActive(false);

        // I don't want to use the Update function.
        this.enabled = false;
    }

    // Reset base position.
    public void setBasePos(Vector3 vecPos)
    {
        // This changes only the stored anchor. The object does not move until the next effect
        // frame.
        this.vecPos = vecPos;
    }

    // Animation time settings.
    public void setAnimTime(float fAnimTime)
    {
        this.fAnimTime = fAnimTime;
    }

    // Called when the IN animation is finished.
    public void onInAnimEnd()
    {
        // The action is over.
        eState = E_ACT_STATE.PLAY;

        // I don't want to use the Update function.
        this.enabled = false;

        // Callback call.
        if (null != onInComplete)
        {
            onInComplete();
        }
    }

    // Called when the OUT animation is finished.
    public void onOutAnimEnd()
    {
        // Disable the moving object.
        this.gameObject.SetActive(false);

        // The action is over.
        eState = E_ACT_STATE.WAIT;

        // I don't want to use the Update function.
        this.enabled = false;

        // Callback call.
        if (null != onOutComplete)
        {
            onOutComplete();
        }
    }

    // Set transtion material.
    public void setTransitionTex(Texture tex)
    {

        if (material == null)
        {
            return;
        }

        // The texture is written to the shared material asset, so every user of that material sees
        // it.
        material.SetTexture("_Background", tex);
    }
}

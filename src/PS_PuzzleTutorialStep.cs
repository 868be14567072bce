/*
 * Defines one tutorial step of the puzzle scene, built on PS_BaseTutorialGuide and set up in the
 * inspector with a type, start cell, cursor limits and character animation. init loads the message
 * list: PAINT and CROSS steps load a miss tip worded with the player's current paint or check
 * binding, and other steps load the label passed in. The owning tutorial calls next to show a
 * message and update or updateNext to drive it; when no messages remain, _nextText raises
 * onEndStep. showTips replays the miss tip in full at once, and pause and unpause also stop and
 * restart the frame animations.
 */
using UnityEngine;

using System;

/* ----------------------------------------------------------------------- 
 * [PS_PuzzleTutorial / 퍼즐 씬 튜토리얼 단계]
 * -----------------------------------------------------------------------*/
public class PS_PuzzleTutorialStep : PS_BaseTutorialGuide
{
    /// <summary>
    /// Decides which check PS_PuzzleTutorial runs each frame for this step; NONE matches none of
    /// its cases.
    /// </summary>
    public enum E_TUTORIAL_TYPE
    {
        NONE,
        TEXT_ONLY,  // 텍스트만 출력하는 튜토리얼
        PAINT,      // 칠하기 튜토리얼
        CROSS,      // X 체크 튜토리얼
    }

    public enum E_CURSOR_MOVE
    {
        NONE,
        ONLY_Y,     // Y축만 움직임
        ONLY_X,     // X축만 움직임
    }

    /// <summary>
    /// Animator trigger names hashed once so SetTrigger avoids a string lookup on every call.
    /// </summary>
    public static readonly int HASH_TIPS = Animator.StringToHash("Tips");
    public static readonly int HASH_OPEN = Animator.StringToHash("Open");
    public static readonly int HASH_CLOSE = Animator.StringToHash("Close");

    // ------------------------------------------------------------------
    [SerializeField] private Animation[] frameAnimation;
    /// <summary>
    /// Public and serialized; PS_PuzzleTutorial reads it directly as well as through Type.
    /// </summary>
    [SerializeField] public E_TUTORIAL_TYPE tutorialType;
    [SerializeField] private int startIdxX;
    [SerializeField] private int startIdxY;
    [SerializeField] private E_CURSOR_MOVE cursorMove;
    /// <summary>
    /// Both default to (0, 0) and are exposed only through MinIdx and MaxIdx.
    /// </summary>
    [SerializeField] private Vector2Int minIdx = Vector2Int.zero;
    [SerializeField] private Vector2Int maxIdx = Vector2Int.zero;

    [SerializeField] private bool isPlayAnim;
    [SerializeField] private PS_CharaAnim.E_CHARA_ANIM charaAnimType;
    /// <summary>
    /// Pen hint object, hidden by hidePen once the player has started the gesture.
    /// </summary>
    [SerializeField] private GameObject goPen;

    /// <summary>
    /// Invoked directly in _nextText, so a subscriber must be attached, as PS_PuzzleTutorial.init
    /// does, before the last message ends.
    /// </summary>
    public event Action onEndStep;

    // --------------------------------------------------------------------
    // Set&Get
    public E_TUTORIAL_TYPE Type
    {
        get { return tutorialType; }
    }

    public int StartIdxX
    {
        get { return startIdxX; }
    }

    public int StartIdxY
    {
        get { return startIdxY; }
    }

    public E_CURSOR_MOVE CursorMove
    {
        get { return cursorMove; }
    }

    public Vector2Int MinIdx
    {
        get { return minIdx; }
    }

    public Vector2Int MaxIdx
    {
        get { return maxIdx; }
    }

    public bool IsPlayAnim
    {
        get { return isPlayAnim; }
    }

    public PS_CharaAnim.E_CHARA_ANIM CharaAnimType
    {
        get { return charaAnimType; }
    }

    // --------------------------------------------------------------------
    // Custom Method
    // --------------------------------------------------------------------

    // --------------------------------------------------------------------
    // Tips
    // --------------------------------------------------------------------
    /* ---------------------------------------------- 
	 * 칠하기 / X표시 튜토리얼 텍스트 설정
	 * ----------------------------------------------*/
    private void _loadTipsText(bool isPaint, string textLabel)
    {
        timer = -txtWaitTime;
        string key;
        // Shows the binding in the form of the active device: the key code name on keyboard,
        // otherwise the name of the mapped pad button.
        if (GameInput.KEY_TYPE == GS_Input.E_KEY_TYPE.Keyboard)
        {
            key = GameInput.getKeycode(GS_Input.E_TYPE.NO1, isPaint ? GS_Input.E_KEY.PAINT : GS_Input.E_KEY.CHECK).ToString();
        }
        else
        {
            key = GameInput.getButtonName(GS_Input.E_TYPE.NO1, GameInput.getButton(GS_Input.E_TYPE.NO1, isPaint ? GS_Input.E_KEY.PAINT : GS_Input.E_KEY.CHECK));
        }

        string text = Singleton<GameData>.Instance.getLabel(textLabel);
        
        // The label's {0} receives the key or button name, and the result is appended as one more
        // message.
        msgData.Add(string.Format(text, key));
    }

    // --------------------------------------------------------------------
    // Override
    // --------------------------------------------------------------------
    protected override void _updateNext()
    {
        // Messages advance on release of A; the button icon is hidden before the next message
        // appears.
        if (GameInput.getKeyUp(GS_Input.E_KEY.A, GameInput.getInputType(GS_Input.E_TYPE.NO1)))
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Enter");
            goBtnIcon.SetActive(false);

            // 아직 추가 진행할 스탭 문장 출력이 남아 있으면 넘김
            if(IsStillStepMsg)
            {
                _getMoreStepText();
            }
            else
            {
                // No messages left in this step: ending it raises onEndStep.
                _nextText();
            }
        }
    }

    protected override bool _canSkipText()
    {
        // Text of three characters or fewer cannot be skipped; otherwise a fresh press of A or B
        // skips the typing.
        if(txtMsg.Tmp.text.Length <= 3)
        {
            return false;
        }

        GS_Input.E_TYPE inputType = GameInput.getInputType(GS_Input.E_TYPE.NO1);
        if (GameInput.getKeyDown(GS_Input.E_KEY.A, GS_Input.E_TYPE.NO1) || GameInput.getKeyDown(GS_Input.E_KEY.B, GS_Input.E_TYPE.NO1))
        {
            return true;
        }

        return false;
    }

    protected override void _nextText()
    {
        // 다음 스탭으로
        onEndStep();
    }

    // ---------------------------------------------- 
	// Public Method
	// ----------------------------------------------*/
    public void init(float txtWaitTime, float txtSpeed, float waitNextTime, string textLabel)
    {
        base.init(txtWaitTime, txtSpeed, waitNextTime);

        // Tip steps ignore the passed step label and use the fixed miss label for their gesture.
        if(Type == E_TUTORIAL_TYPE.PAINT)
        {
            textLabel = "TUTORIAL_PUZZLE_PAINT_MISS";
            _loadTipsText(true, textLabel);
        }
        else if(Type == E_TUTORIAL_TYPE.CROSS)
        {
            textLabel = "TUTORIAL_PUZZLE_CROSS_MISS";
            _loadTipsText(false, textLabel);
        }
        else
        {
            _loadText(textLabel);
        }
    }

    /* ---------------------------------------------- 
	 * 스탭 진행
	 * ----------------------------------------------*/
    public void next()
    {
        // Only TEXT_ONLY steps open the message panel on the animator; other types just set the
        // message.
        if(Type == E_TUTORIAL_TYPE.TEXT_ONLY)
        {
            showText();
        }

        _setMsgText();
    }

    public void hidePen()
    {
        goPen.SetActive(false);
    }

    public void showText()
    {
        animator.SetTrigger(HASH_OPEN);
    }

    public void hideText()
    {
        animator.SetTrigger(HASH_CLOSE);
    }

    public void showTips()
    {
        // Returns when layer 0 is already playing the tips clip, so repeated calls do not restart
        // it; this reads the first clip info, so the layer must be playing a clip.
        if(animator.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Message@Tips")
        {
            return;
        }

        // Any type other than PAINT is treated as a cross step, using the check binding and the
        // cross label.
        bool isPaint = Type == E_TUTORIAL_TYPE.PAINT;

        string key;
        if (GameInput.KEY_TYPE == GS_Input.E_KEY_TYPE.Keyboard)
        {
            key = GameInput.getKeycode(GS_Input.E_TYPE.NO1, isPaint ? GS_Input.E_KEY.PAINT : GS_Input.E_KEY.CHECK).ToString();
        }
        else
        {
            key = GameInput.getButtonName(GS_Input.E_TYPE.NO1, GameInput.getButton(GS_Input.E_TYPE.NO1, isPaint ? GS_Input.E_KEY.PAINT : GS_Input.E_KEY.CHECK));
        }

        string text = Singleton<GameData>.Instance.getLabel(isPaint ? "TUTORIAL_PUZZLE_PAINT_MISS" : "TUTORIAL_PUZZLE_CROSS_MISS");
        string msg = string.Format(text, key);

        txtMsg.updateText(msg);
        // Setting maxVisibleCharacters to the full length shows the tip at once instead of
        // revealing it character by character.
        txtMsg.Tmp.maxVisibleCharacters = 0;
        currentMsgLength = msg.Length;
        txtMsg.Tmp.maxVisibleCharacters = currentMsgLength;

        animator.SetTrigger(HASH_TIPS);
    }

    public override void pause()
    {
        // Besides the base pause, halts every frame Animation; unpause plays them again.
        base.pause();

        for(int i = 0; i < frameAnimation.Length; ++i)
        {
            frameAnimation[i].Stop();
        }
    }

    public override void unpause()
    {
        base.unpause();

        for (int i = 0; i < frameAnimation.Length; ++i)
        {
            frameAnimation[i].Play();
        }
    }
}

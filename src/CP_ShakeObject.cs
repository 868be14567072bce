/*
 * Shakes this object's local position around a stored origin. shake() starts the timer, Update
 * picks a random offset each frame, and LateUpdate writes it to the transform only when it differs
 * from the last written value. With a positive fAnimTime the radius shrinks linearly to zero and
 * the object snaps back to its origin. Otherwise it shakes at full width until stop(). Call
 * setup() before shake(); if it is not called, the inspector values of fAnimTime and fShakingWidth
 * are used with type ALL.
 */
using UnityEngine;

public class CP_ShakeObject : MonoBehaviour
{
    public enum E_ACT_STATE
    {
        WAIT,
        SHAKE,

        MAX,
    }

    public enum E_SHAKE_TYPE
    {
        ALL,
        Vertical,
        Horizontal,
    }

    private E_ACT_STATE eState;
    private float fStartTime;
    private Vector3 vecOriginPos;
    public float fAnimTime;
    public float fShakingWidth;
    private Vector3 vecCamPos;
    private Vector3 vecCamPosPrev;
    private E_SHAKE_TYPE eShakeType;

    void Awake()
    {
        eState = E_ACT_STATE.WAIT;
        vecOriginPos = transform.localPosition;
    }

    void Start()
    {
    }

    void Update()
    {
        switch (eState)
        {
            case E_ACT_STATE.SHAKE:
                if (0.0f < fAnimTime)
                {
                    // t falls from 1 at the start to 0 at the end. For example, with fAnimTime 0.5
                    // and 0.25 s elapsed, t is 0.5, so with fShakingWidth 0.2 the offset lies
                    // within radius 0.1.
                    float t = (fAnimTime - (Time.time - fStartTime)) / fAnimTime;
                    vecCamPos = vecOriginPos + (Random.insideUnitSphere * (t * fShakingWidth));
                    switch (eShakeType)
                    {
                        // Vertical pins y and Horizontal pins x to the origin, leaving the other
                        // axes random.
                        case E_SHAKE_TYPE.Vertical:
                            vecCamPos.y = vecOriginPos.y;
                            break;
                        case E_SHAKE_TYPE.Horizontal:
                            vecCamPos.x = vecOriginPos.x;
                            break;
                    }
                    // Once t reaches zero the position is restored here directly, and setting
                    // vecCamPosPrev as well stops LateUpdate from writing it again.
                    if (t <= 0.0f)
                    {
                        eState = E_ACT_STATE.WAIT;
                        vecCamPosPrev = vecCamPos = vecOriginPos;
                        transform.localPosition = vecCamPos;
                    }
                }
                else
                {
                    vecCamPos = vecOriginPos + (Random.insideUnitSphere * fShakingWidth);
                }
                break;
        }
    }

    void LateUpdate()
    {
        if (vecCamPosPrev != vecCamPos)
        {
            transform.localPosition = vecCamPos;
            vecCamPosPrev = vecCamPos;
        }
    }

    void OnDestroy()
    {
    }

    public void setup(float fAnimTime, float fShakingWidth, E_SHAKE_TYPE eShakeType = E_SHAKE_TYPE.ALL)
    {
        this.fAnimTime = fAnimTime;
        this.fShakingWidth = fShakingWidth;
        this.eShakeType = eShakeType;
    }

    public void shake()
    {
        fStartTime = Time.time;
        eState = E_ACT_STATE.SHAKE;
        transform.localPosition = vecOriginPos;
    }

    public void stop()
    {
        eState = E_ACT_STATE.WAIT;
        vecCamPosPrev = vecCamPos = vecOriginPos;
        transform.localPosition = vecCamPos;
    }

    public void setPos_origin(Vector3 vecPos)
    {
        vecOriginPos = vecPos;
        // Compares against WAIT, whose value is 0. While idle the new origin is applied at once;
        // during a shake the next Update offsets around it.
        if (0 == eState)
        {
            transform.localPosition = vecPos;
            vecCamPos = vecPos;
        }
    }

    public bool isShake()
    {
        return E_ACT_STATE.SHAKE == eState;
    }
}

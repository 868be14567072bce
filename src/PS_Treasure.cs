/*
 * Resets to its parent's origin, raises onEndMove when its animation finishes, then destroys
 * itself.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class PS_Treasure : MonoBehaviour
{
	public event Action onEndMove;

    public void init()
    {
		transform.localPosition = Vector3.zero;
    }

	public void onAnimFinish()
    {
        onEndMove.Invoke();

        Destroy(gameObject);
    }
}

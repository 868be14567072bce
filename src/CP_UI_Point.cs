/*
 * Cycles through registered GameObjects with one visible at a time, and drives the attached
 * Animator. The Animator stays frozen at speed 0 until a second point is registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class CP_UI_Point : MonoBehaviour
{
    int nPointIdx;
    List<GameObject> listPoint;

    void Awake()
    {
        nPointIdx = 0;
        listPoint = new List<GameObject>();
        GetComponent<Animator>().speed = 0.0f;
    }

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Points are deduplicated by name. The first stays active, and later ones stay hidden until
    /// cycled to.
    /// </summary>
    public void setGoPoint(GameObject go)
    {
        for (int i = 0; i < listPoint.Count; ++i)
        {
            if(listPoint[i].name == go.name)
            {
                return;
            }
        }

        listPoint.Add(go);
        if(1 < listPoint.Count)
        {
            GetComponent<Animator>().speed = 1.0f;
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Needs at least one registered point. The index wraps to 0 after the last, so with 3 points,
    /// index 2 becomes 0.
    /// </summary>
    public void chengePoint()
    {
        listPoint[nPointIdx].SetActive(false);
        nPointIdx++;
        if (listPoint.Count <= nPointIdx)
        {
            nPointIdx = 0;
        }
        listPoint[nPointIdx].SetActive(true);
    }

    public void onClick()
    {
        listPoint[nPointIdx].SetActive(false);
        nPointIdx++;
        if (listPoint.Count <= nPointIdx)
        {
            nPointIdx = 0;
        }
        listPoint[nPointIdx].SetActive(true);

        Animator animator = GetComponent<Animator>();
        // Restarts the current state of layer 0 from its beginning.
        animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0.0f);
    }

    public void unsetGoPoint()
    {
        nPointIdx = 0;
        listPoint = new List<GameObject>();
        GetComponent<Animator>().speed = 0.0f;
    }

    /// <summary>
    /// Shows point 0 again and re-enables the object, leaving the animator speed at 1 even with a
    /// single point.
    /// </summary>
    public void resetAnimation()
    {
        if (0 < listPoint.Count)
        {
            listPoint[nPointIdx].SetActive(false);
            listPoint[0].SetActive(true);
        }
        nPointIdx = 0;
        GetComponent<Animator>().speed = 0.0f;
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        GetComponent<Animator>().speed = 1.0f;
    }
}

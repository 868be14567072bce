/*
 * Each frame, copies the local scale of the first animator not in the "Normal" state on layer 0
 * onto every object in goScale. Once all animators are back in "Normal", those objects return to
 * unit scale. Awake switches the component off when either array is empty, so Update never runs
 * then.
 */
using UnityEngine;


public class CP_AddScaling : MonoBehaviour
{
    [SerializeField]
    Animator[] anim = null;

    [SerializeField]
    GameObject[] goScale;


    int nAnimIdx = 0;




	void Awake()
	{
        if(anim.Length == 0 || goScale.Length == 0)
		{
            enabled = false;
        }
	}

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // -1 means "no animator found" and is reset every frame, so an index from the previous
        // frame can't keep driving the scale.
        nAnimIdx = -1;
        for (int i = 0; i < anim.Length; i++)
        {
            if(anim[i].GetCurrentAnimatorStateInfo(0).IsName("Normal"))
            {
                continue;
            }
            nAnimIdx = i;
            break;
        }

        // 何かしらのアニメーションが実行されていたら
        if(0 <= nAnimIdx)
        {
            for (int i = 0; i < goScale.Length; i++)
            {
                goScale[i].transform.localScale = anim[nAnimIdx].transform.localScale;
            }
        }
        else
        {
            for (int i = 0; i < goScale.Length; i++)
            {
                goScale[i].transform.localScale = Vector3.one;
            }
        }
    }
}

/*
 * Passes an event name to the IGetChildEvent on parent when isExecute is set; nothing happens if
 * GetComponent finds none.
 */
using UnityEngine;

public class GetChildEvent : MonoBehaviour
{
    [SerializeField]
    GameObject parent;

	[SerializeField]
	bool isExecute = true;

    void finishAnim(string eventName)
	{
		if(!isExecute)
		{
			return;
		}
		parent.GetComponent<IGetChildEvent>()?.execute(eventName);
        
    }
}

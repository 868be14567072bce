/*
 * Toggle with an extra serialized event taking a bool and a GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CP_ToggleEx : Toggle
{
    [UnityEngine.SerializeField] public UnityEvent<bool, GameObject> onChanged;
}

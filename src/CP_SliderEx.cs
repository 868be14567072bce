/*
 * Reports through Tap whether a pointer is held on this slider: true from pointer down until
 * pointer up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Slider))]
public class CP_SliderEx : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool bTap;
    public bool Tap { get {  return bTap; } }
    public void OnPointerDown(PointerEventData eventData)
    {
        bTap = true;
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        bTap = false;
    }
}

/*
 * Base for settings menu entries: subclasses supply init and update, while open and close set
 * IsOpen and show or hide the goOn object together.
 */
using UnityEngine;

public abstract class PS_BaseSettingMenuItem : MonoBehaviour {
    [SerializeField] GameObject goOn = null;

    public bool IsOpen { get; private set; }

    public abstract void init();
    public abstract void update();

    public virtual void open() {
        IsOpen = true;
        goOn.SetActive(true);
    }

    public virtual void close() {
        IsOpen = false;
        goOn.SetActive(false);
    }
}

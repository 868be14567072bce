/*
 * Two lazily cached singleton bases: one creates its plain class with new T() on first access, the
 * other finds an existing scene component of type T and caches it.
 */
using UnityEngine;
/// <summary>
/// Class
/// </summary>
public abstract class Singleton<T> where T : class, new()
{
    protected Singleton() 
    {
        mInstance = null;
    }
    public static T Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new T();
            }

            return mInstance;
        }
    }

    protected static T mInstance;

}
/// <summary>
/// Mono
/// </summary>
public abstract class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
{
    protected SingletonMono() { }

    public static T Instance
    {
        get
        {
            if (null == mInstance)
            {
                // If no loaded object of type T exists, this is null and the search repeats on the
                // next access.
                mInstance = (T)FindObjectOfType(typeof(T));
            }

            return mInstance;
        }
    }

    protected static T mInstance;

}

/*
 * Keeps the first instance of each subclass as Instance, destroys the objects of later copies, and
 * carries the object across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour
 where T : Singleton<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

}

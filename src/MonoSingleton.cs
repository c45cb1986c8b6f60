using UnityEngine;

/// <summary>
/// Base for scene components that exist once. Singleton returns the registered instance, or finds
/// one in the scene, or creates one on a new object.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T mInstance;

    /// <summary>
    /// Subclasses read this in Awake and keep their object across scene loads when it is set.
    /// </summary>
    protected bool mDontDestroy = true;

    static MonoSingleton()
    {
        MonoSingletonUtility.ClearCallback += ForgetInstance;
    }

    public static bool IsSingletonInitialized
    {
        get { return mInstance != null; }
    }

    public static T Singleton
    {
        get
        {
            if (mInstance != null)
            {
                return mInstance;
            }
            // The found or new component registers itself in its own Awake, where the subclasses
            // still see IsSingletonInitialized false.
            T found = Object.FindObjectOfType(typeof(T)) as T;
            if (found == null)
            {
                found = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return mInstance != null ? mInstance : found;
        }
    }

    public static T GetSingleton()
    {
        return Singleton;
    }

    public virtual void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this as T;
        }
    }

    static void ForgetInstance()
    {
        mInstance = null;
    }
}

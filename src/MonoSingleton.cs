using UnityEngine;

/// <summary>
/// Base of the scene's single-instance controllers. Instance is the one that registered in its
/// Awake; asked before that, or after it was destroyed, it is the active one in the scene.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<T>();
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        _instance = this as T;
    }
}

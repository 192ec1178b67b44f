/*
 * Gives each MonoBehaviour type T one shared instance: the getter returns the cached one, or else
 * the first one found in the scene, or else a new GameObject named after T that carries a fresh T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static private T _instance;

    static public T singleton
    {
        get
        {
            // Unity's overloaded == also treats a destroyed object as null, so a destroyed
            // instance is looked up again.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    _instance = obj.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    // Callers name the one instance in several ways; each returns singleton.
    static public T a { get { return singleton; } }
    static public T instance { get { return singleton; } }
    static public T Instance { get { return singleton; } }
    static public T inst { get { return singleton; } }
    static public T Get { get { return singleton; } }

    protected virtual void Awake()
    {
        // The most recently awakened instance replaces the cached one.
        _instance = this as T;
    }

    /// <summary>
    /// 破棄する
    /// </summary>
    private void OnDestroy()
    {
        if (_instance != null)
        {
            _instance = null;
        }
    }
}

/*
 * Scene singleton base: Instance is the component of type T in the scene, found on first use,
 * or a new object carrying it when the scene has none. A destroyed instance counts as missing,
 * so the next scene finds (or makes) its own.
 */
using UnityEngine;

namespace milaTor.Widget
{
    public class wSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        // True when an instance exists, without making one.
        public static bool HasInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance != null;
            }
        }
    }
}

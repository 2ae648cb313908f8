using System;
using UnityEngine;

namespace PELTARO
{
    /// <summary>
    /// Lazily created process-wide instance of T (created with its parameterless constructor, public or not).
    /// </summary>
    public class SingletonClass<T>
    {
        private static T s_instance;
        private static readonly object s_lock = new object();

        public static T instance
        {
            get
            {
                if (s_instance == null)
                {
                    lock (s_lock)
                    {
                        if (s_instance == null)
                            s_instance = (T)Activator.CreateInstance(typeof(T), true);
                    }
                }
                return s_instance;
            }
        }
    }

    /// <summary>
    /// A MonoBehaviour kept once per process: the first access creates a GameObject named after T that survives
    /// scene loads, unless an instance has already woken up.
    /// </summary>
    public class SingletonMonoBehaviourClass<T> : MonoBehaviour where T : UnityEngine.Object
    {
        private static T s_instance;

        public static T instance
        {
            get
            {
                if (s_instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    var component = go.AddComponent(typeof(T)) as T;
                    if (s_instance == null)
                        s_instance = component;
                }
                return s_instance;
            }
        }

        protected virtual void Awake()
        {
            if (s_instance == null)
                s_instance = this as T;
            onAwake();
        }

        protected virtual void onAwake()
        {
        }

        protected virtual void OnApplicationQuit()
        {
        }
    }
}

namespace PELTARO.Util
{
    public class SingletonClass<T> : PELTARO.SingletonClass<T> where T : new()
    {
    }
}

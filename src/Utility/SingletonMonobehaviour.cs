using UnityEngine;

namespace Utility
{
    /// <summary>
    /// A MonoBehaviour of which one lives at a time. Instance gives the live one in the scene, or
    /// makes one on a new GameObject when there is none. The first one to wake stays across scene
    /// loads; one that wakes while another lives is destroyed with its GameObject.
    /// </summary>
    public class SingletonMonobehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance_;

        public static T Instance
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = FindObjectOfType<T>();
                    if (instance_ == null)
                    {
                        instance_ = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance_;
            }
        }

        protected virtual void Awake()
        {
            if (instance_ == null)
            {
                instance_ = this as T;
            }
            else if (instance_ != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }
    }
}

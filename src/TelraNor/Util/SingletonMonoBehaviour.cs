using UnityEngine;

namespace TelraNor.Util
{
    /// <summary>
    /// Instance is the last T that woke up, or the active T found in the scene.
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _instance = (T)this;
        }
    }
}

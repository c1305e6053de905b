/*
 * Gives each subclass type one shared instance, found in the scene or created on a new GameObject
 * on first access, and returns null once the application starts quitting.
 */
using UnityEngine;

namespace ValsaTia
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        private static bool _isApplicationQuitting = false;

        public static T Instance
        {
            get
            {
                // After quit, returns null rather than searching or creating, so shutdown code
                // gets no new object.
                if (_isApplicationQuitting)
                    return null;

                if (_instance == null)
                    _instance = FindOrCreateInstance();

                return _instance;
            }
        }

        private void OnApplicationQuit()
        {
            _isApplicationQuitting = true;
        }

        private static T FindOrCreateInstance()
        {
            T instance = FindObjectOfType<T>();

            if (instance)
                return instance;

            var gameObject = new GameObject(typeof(T).Name + " Singleton");
            return gameObject.AddComponent<T>();
        }
    }
}

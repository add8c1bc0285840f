/*
 * Finds a scene's single T component lazily on first access and caches it. If there is no match,
 * it logs and returns null without caching, so the next access searches the scene again.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    public class DropDunkSingleton<T> : MonoBehaviour where T : Component
    {
        private static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance != null)
                    return mInstance;

                //Find all objects at the same time.
                //YES, it's potentially slow.
                var allObjects = FindObjectsOfType<T>();
                if (allObjects.Length == 0)
                {
                    Debug.Log("Cant find object in scene");
                    return null;
                }

                if (allObjects.Length == 1)
                {
                    mInstance = allObjects[0];
                    return mInstance;
                }

                // With several matches it returns the first one found but never caches it, so
                // every later access repeats the full search and logs the error again.
                var instance = allObjects[0];
                Debug.LogError("More than 1 instance of singleton class: " + instance.GetComponent<T>().GetType());
                return instance;
            }
        }
    }
}

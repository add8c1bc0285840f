/*
 * Per-type component singleton: the first GetInstance caches GameObjectHelper.FindController's
 * result, or AddController's with the type's name when that is null.
 */
using UnityEngine;

namespace H.Framework.Utils
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T GetInstance()
        {
            if (instance == null)
            {
                instance = GameObjectHelper.FindController<T, T>() ?? GameObjectHelper.AddController<T, T>(typeof(T).Name);
            }

            return instance;
        }
    }
}

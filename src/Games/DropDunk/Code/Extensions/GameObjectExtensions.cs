/*
 * Null- and destroy-tolerant activation helpers. IsDestroyed relies on UnityEngine.Object's
 * overloaded equality, which compares a destroyed object equal to null.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class GameObjectExtensions
    {
        public static bool IsDestroyed(this object obj)
        {
            // A plain null or a non-Unity object returns false, so callers test for null
            // themselves.
            return obj is Object unityObject && unityObject == null;
        }

        public static void Deactivate(this GameObject go)
        {
            if (go == null || go.IsDestroyed())
                return;

            // SetActive is only called on a real change.
            if (go.activeSelf)
                go.SetActive(false);
        }

        public static void Activate(this GameObject go)
        {
            if (go == null || go.IsDestroyed())
                return;

            if (!go.activeSelf)
                go.SetActive(true);
        }

        public static void ChangeActive(this GameObject go, bool activate)
        {
            if (go == null || go.IsDestroyed())
                return;

            if (activate)
                go.Activate();
            else
                go.Deactivate();
        }
    }
}

/*
 * Reports whether a behaviour, its transform or its game object is null or destroyed, testing the
 * behaviour first.
 */
using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class UnityObjectExtensions
    {
        public static bool Destroyed(this MonoBehaviour unityObject)
        {
            return unityObject == null || unityObject.IsDestroyed() || unityObject.transform == null || unityObject.transform.IsDestroyed() || unityObject.gameObject == null || unityObject.gameObject.IsDestroyed();
        }
    }
}

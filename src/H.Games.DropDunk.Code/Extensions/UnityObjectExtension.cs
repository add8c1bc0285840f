using UnityEngine;

namespace H.Games.DropDunk.Code.Extensions
{
    public static class UnityObjectExtensions
    {
        public static bool Destroyed(this MonoBehaviour engineObject)
        {
            return engineObject == null || engineObject.IsDestroyed() || engineObject.transform == null || engineObject.transform.IsDestroyed() || engineObject.gameObject == null || engineObject.gameObject.IsDestroyed();
        }
    }
}

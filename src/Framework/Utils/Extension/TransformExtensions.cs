/*
 * Destroys every child GameObject of a transform; Unity carries out Destroy at the end of the
 * frame, so the children remain until then.
 */
using UnityEngine;

namespace H.Framework.Utils
{
    public static class TransformExtensions
    {
        public static void DestroyChildren(this Transform transform)
        {
            foreach (Transform child in transform)
            {
                Object.Destroy(child.gameObject);
            }
        }
    }
}

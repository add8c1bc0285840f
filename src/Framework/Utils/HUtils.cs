/*
 * Fills a cached component reference: it keeps a set one, else finds one in the scene, else, when
 * create is true, adds one on a new GameObject named after the type.
 */
using UnityEngine;

namespace H.Framework.Utils
{
    public static class HUtils
    {
        public static T GetComponent<T>(ref T component, bool create) where T : Component
        {
            if (component == null)
            {
                component = Object.FindObjectOfType<T>();
            }

            if (component == null && create)
            {
                component = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return component;
        }
    }
}

/*
 * MonoBehaviour base that memoizes GetComponent per requested type, including the transform
 * property that hides the built-in one. A type first looked up while missing caches null. It keeps
 * returning null even if the component is added later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Utils
{
    public class CacheBehaviour : MonoBehaviour
    {
        private readonly Dictionary<Type, System.Object> cache = new Dictionary<Type, object>();

        public T GetComponent<T>() where T : Component
        {
            Type type = typeof(T);

            if (cache.ContainsKey(type))
            {
                return cache[type] as T;
            }

            T component = base.GetComponent<T>();
            cache[type] = component;
            return component;
        }

        new public Transform transform
        {
            get { return this.GetComponent<Transform>(); }
        }

    }
}

/*
 * Reuses GameObject instances with queues keyed by name. Spawn looks under "prefabName(Clone)",
 * the name Unity gives instantiated copies; Despawn files an object under its current name. Reuse
 * therefore only works while a spawned object keeps that clone name. Example: prefab "Ball" spawns
 * "Ball(Clone)", and despawning that object queues it where the next Spawn of "Ball" will find it.
 */
using System.Collections.Generic;
using H.Games.DropDunk.Code.Extensions;
using UnityEngine;

namespace H.Games.DropDunk.Code.Core
{
    public class ObjectPool : DropDunkSingleton<ObjectPool>
    {
        protected Dictionary<string, Queue<GameObject>> despawnedObjects = new Dictionary<string, Queue<GameObject>>();

        private const string PREFABS_NAME_PATTERN = "{0}(Clone)";
        public T Spawn<T>(GameObject prefab) where T : UnityEngine.Object
        {
            GameObject targetObject;
            string key = GetPrefabKey(prefab);
            
            if (despawnedObjects.ContainsKey(key) && despawnedObjects[key].Count > 0)
            {
                targetObject = despawnedObjects[key].Dequeue();
            }
            else
            {
                // New instances are parented under the pool's transform.
                targetObject = UnityEngine.Object.Instantiate(prefab, transform);
            }
            
            targetObject.Activate();
            
            // Refresh runs after activation on both fresh and reused objects.
            IPoolObject poolTarget = targetObject.GetComponent<IPoolObject>();
            if (poolTarget != null)
                poolTarget.Refresh();
            
            //Type is GameObject, return gameObject
            if (typeof(T) == typeof(GameObject))
                return targetObject as T;

            //Get type component
            T component = targetObject.GetComponent<T>();
            // The object is already active and taken from the pool when the component is missing,
            // yet it returns null.
            if (component == null)
            {
                Debug.LogError("Can't find component in target object!");
                return null;
            }

            return component;
            
        }

        /// <summary>
        /// Deactivates the object after queueing it. The same object despawned twice is queued
        /// twice.
        /// </summary>
        public void Despawn(GameObject target)
        {
            var targetName = target.name;
            if (!despawnedObjects.ContainsKey(targetName))
            {
                despawnedObjects.Add(targetName, new Queue<GameObject>());
            }
                
            despawnedObjects[targetName].Enqueue(target);
            target.Deactivate();

        }

        private string GetPrefabKey(GameObject prefab)
        {
            return string.Format(PREFABS_NAME_PATTERN, prefab.name);
        }
    }
}

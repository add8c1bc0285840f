// Stand-in for the Unity engine: Object with Unity's null semantics, instantiation by deep clone, destruction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string assetPath;
        [NonSerialized] private readonly int instanceId;
        [NonSerialized] private string objectName = string.Empty;

        public Object()
        {
            instanceId = ++nextInstanceId;
            World.Track(this);
        }

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static bool operator ==(Object x, Object y)
        {
            var xNull = ReferenceEquals(x, null) || x.destroyed;
            var yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }

            return other is Object o && this == o;
        }

        public override int GetHashCode() => instanceId;

        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent);

        public static void Destroy(Object obj, float t = 0f) => World.Destroy(obj, t);

        public static void DestroyObject(Object obj, float t = 0f) => World.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in World.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }

                if (go is T self)
                {
                    found.Add(self);
                }

                found.AddRange(go.components.OfType<T>().Where(c => c != null));
            }

            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(instance);
            return instance;
        }
    }

    /// <summary>
    /// Instantiate: a deep clone of a GameObject hierarchy whose serialised fields are copied, with every
    /// reference to an object inside the cloned hierarchy re-pointed at its clone.
    /// </summary>
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            // A ScriptableObject or any other Object that is neither a GameObject nor a Component
            // fails this cast, whereas Unity can instantiate any Object.
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CreateShell(sourceGo, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    Serializer.CopyFields(pair.Key, pair.Value, map);
                }
            }

            clone.name = sourceGo.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParentSilently(parent);
            }
            else
            {
                clone.transform.localPosition = sourceGo.transform.position;
            }

            World.Wake(clone);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CreateShell(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType());
            clone.activeSelf = source.activeSelf;
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;

            foreach (var component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }

                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
                if (copy is MonoBehaviour behaviour)
                {
                    World.Behaviours.Add(behaviour);
                }
            }

            foreach (var child in source.transform.children)
            {
                var childClone = CreateShell(child.gameObject, map);
                childClone.transform.SetParentSilently(clone.transform);
            }

            return clone;
        }
    }
}

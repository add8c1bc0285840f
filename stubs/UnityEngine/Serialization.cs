// Stand-in for the Unity engine: serialised fields, attributes, JsonUtility (over Newtonsoft.Json) and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped in this stub, whereas Unity's HeaderAttribute keeps it in its
        /// header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        /// <summary>
        /// The height is dropped in this stub, whereas Unity's SpaceAttribute keeps it in its
        /// height field.
        /// </summary>
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped in this stub, whereas Unity's ContextMenu keeps it as menuItem.
        /// </summary>
        public ContextMenu(string itemName)
        {
        }
    }

    /// <summary>Unity's serialiser rules: which fields are kept, copied on Instantiate and written as JSON.</summary>
    internal static class Serializer
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var fields))
            {
                return fields;
            }

            var list = new List<FieldInfo>();
            if (type.BaseType != null && type.BaseType != typeof(object))
            {
                list.AddRange(Fields(type.BaseType));
            }

            list.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            && IsSerializable(f.FieldType)));
            return cache[type] = list.ToArray();
        }

        public static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableElement(type.GetGenericArguments()[0]);
            }

            return IsSerializableElement(type);
        }

        private static bool IsSerializableElement(Type type) =>
            type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsSerializableClass(type);

        private static bool IsSerializableClass(Type type) =>
            type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)
                                                                 && type.Assembly != typeof(object).Assembly;

        /// <summary>A null serialised array, List, string or [Serializable] class field gets an empty value, as Unity's serialiser leaves it.</summary>
        public static void FillDefaults(object target, int depth = 0)
        {
            foreach (var field in Fields(target.GetType()))
            {
                if (field.GetValue(target) != null || field.FieldType.IsValueType)
                {
                    continue;
                }

                var type = field.FieldType;
                object value = null;
                if (type == typeof(string))
                {
                    value = string.Empty;
                }
                else if (type.IsArray)
                {
                    value = Array.CreateInstance(type.GetElementType(), 0);
                }
                else if (!typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && depth < 7)
                {
                    value = Activator.CreateInstance(type, true);
                    if (!(value is IList))
                    {
                        FillDefaults(value, depth + 1);
                    }
                }

                field.SetValue(target, value);
            }
        }

        /// <summary>Copies the serialised fields; a reference to an object of the map is re-pointed at its clone.</summary>
        public static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in Fields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return obj != null && map.TryGetValue(obj, out var clone) ? clone : value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }

                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }

                    return listCopy;
            }

            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
            {
                return value;
            }

            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);

        /// <summary>Serialised fields only; a field of an asset type is written and read as the asset's resource path.</summary>
        private class UnityContractResolver : DefaultContractResolver
        {
            private static readonly AssetPathConverter assetPath = new AssetPathConverter();

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serializer.Fields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                var type = ((FieldInfo)member).FieldType;
                var element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(type))
                {
                    property.Converter = assetPath;
                }
                else if (element != null && typeof(Object).IsAssignableFrom(element))
                {
                    property.ItemConverter = assetPath;
                }

                return property;
            }
        }

        private class AssetPathConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                writer.WriteValue(value is Object obj && obj != null ? obj.assetPath : null);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.Value is string path && path.Length > 0 ? Resources.Load(path, objectType) : null;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// A registered asset, else Resources/path.json as a ScriptableObject of the type (the type named by the file when
        /// the type is abstract), else a blank placeholder for missing art, else null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out var cached) && cached != null)
            {
                return cached;
            }

            Object asset = null;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (World.Assets.TryGetValue(path, out var registered))
            {
                asset = type.IsInstanceOfType(registered) ? registered
                    : registered is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file))
            {
                var concrete = type.IsAbstract ? TypeNamed(Path.GetFileName(path), type) : type;
                var instance = ScriptableObject.CreateInstance(concrete);
                instance.name = Path.GetFileName(path);
                instance.assetPath = path;
                loaded[(path, type)] = instance;
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), instance);
                asset = instance;
            }
            else
            {
                // A path with no registered asset and no JSON file can still give an object here
                // through Placeholder.Create, where Unity's Resources.Load returns null for a
                // missing asset.
                asset = Placeholder.Create(Path.GetFileName(path), type);
                if (asset != null)
                {
                    asset.assetPath = path;
                }
            }

            loaded[(path, type)] = asset;
            return asset;
        }

        /// <summary>
        /// Does nothing in this stub, and the asset stays in the load cache, so a later Load with
        /// the same path and type returns it again; Unity's UnloadAsset frees the asset from
        /// memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void Clear() => loaded.Clear();

        private static Type TypeNamed(string name, Type baseType) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.Name == name && baseType.IsAssignableFrom(t) && !t.IsAbstract);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is dropped in this stub, so data stored under a field's former name is not
        /// read into it; Unity's serialiser uses it to load such renamed fields.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

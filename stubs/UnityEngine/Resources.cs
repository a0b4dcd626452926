// Stand-in for Unity's UnityEngine.Resources (no Unity here): ScriptableObjects are read from JSON files under
// <app dir>/Resources (copied from src/Resources) by field name; art and prefabs without a file are blank placeholders;
// the host may register a prefab template for a path (Engine.RegisterPrefab). Loaded assets are kept, as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new StringEnumConverter(), new AssetConverter() },
        };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        internal static void Clear() { loaded.Clear(); blanks.Clear(); prefabs.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path + ".json");
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (File.Exists(file)) return Read(file, type);
                if (!Engine.IsLibraryType(type)) return null;   // the game's own data: missing stays missing
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (!prefabs.TryGetValue(path, out GameObject template))
                {
                    Engine.makingAsset = true;
                    try { template = new GameObject(Path.GetFileName(path)); } finally { Engine.makingAsset = false; }
                    prefabs[path] = template;
                }
                return typeof(Component).IsAssignableFrom(type) ? template.GetComponent(type) : (Object)template;
            }
            return Blank(type, path);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.json").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => Read(f, typeof(T))).OfType<T>().ToArray();
        }

        static Object Read(string file, Type type)
        {
            string key = Path.GetFullPath(file);
            if (loaded.TryGetValue(key, out Object o)) return o;
            if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            ScriptableObject so = ScriptableObject.CreateInstance(type);
            so.name = Path.GetFileNameWithoutExtension(file);
            loaded[key] = so;
            JsonConvert.PopulateObject(File.ReadAllText(file), so, settings);
            return so;
        }

        // A blank asset (Sprite, Material, TMP_SpriteAsset, ...) named after the last part of its path; one per type and path.
        internal static Object Blank(Type type, string path)
        {
            string key = type.FullName + ":" + path;
            if (!blanks.TryGetValue(key, out Object o))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(path);
                blanks[key] = o;
            }
            return o;
        }

        // JSON keys are field names: public fields and non-public ones marked [SerializeField] or [OdinSerialize].
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> list = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Engine.IsSerialized(f) && !list.Any(m => m.Name == f.Name)) list.Add(f);
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        // An asset field given as a string: a ScriptableObject is loaded from that path, anything else is a blank asset of that name.
        class AssetConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override bool CanWrite { get { return false; } }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType != JsonToken.String) throw new JsonSerializationException("An asset is given by its name or path: " + reader.Path);
                string s = (string)reader.Value;
                return typeof(ScriptableObject).IsAssignableFrom(objectType) ? Load(s, objectType) : Blank(objectType, s);
            }
        }
    }
}

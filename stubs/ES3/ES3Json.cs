// Stand-in for Easy Save 3's internal serializer (no Easy Save here): turns saved values into plain JSON and back.
// Types with one of the game's ES3UserType_* serializers go through it; other values go by their public fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace ES3Internal
{
    internal static class ES3Json
    {
        private static Dictionary<Type, ES3Type> userTypes;

        // The game's serializers, found by reflection: element serializers first, as the array serializers take their Instance.
        private static ES3Type UserType(Type type)
        {
            if (userTypes == null)
            {
                userTypes = new Dictionary<Type, ES3Type>();
                foreach (Type baseType in new[] { typeof(ES3ScriptableObjectType), typeof(ES3ArrayType) })
                    foreach (Type t in typeof(ES3Type).Assembly.GetTypes())
                        if (!t.IsAbstract && t.IsSubclassOf(baseType) && t.GetConstructor(Type.EmptyTypes) != null)
                        {
                            var es3Type = (ES3Type)Activator.CreateInstance(t);
                            if (!userTypes.TryGetValue(es3Type.type, out ES3Type other) || other.priority < es3Type.priority)
                                userTypes[es3Type.type] = es3Type;
                        }
            }
            userTypes.TryGetValue(type, out ES3Type found);
            return found;
        }

        internal static JToken Write(object value)
        {
            if (value == null)
                return JValue.CreateNull();
            Type type = value.GetType();
            ES3Type userType = UserType(type);
            if (userType != null)
                return userType.Write(value);
            if (type.IsEnum)
                return new JValue(value.ToString());
            if (type.IsPrimitive || value is string || value is decimal)
                return new JValue(value);
            if (value is DateTime time)
                return new JValue(time.ToString("o", CultureInfo.InvariantCulture));
            if (value is IDictionary dictionary)
            {
                var obj = new JObject();
                foreach (DictionaryEntry entry in dictionary)
                    obj[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = Write(entry.Value);
                return obj;
            }
            if (value is IList list)
            {
                var array = new JArray();
                foreach (object element in list)
                    array.Add(Write(element));
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
                return new JObject { ["key"] = Write(type.GetProperty("Key").GetValue(value)), ["value"] = Write(type.GetProperty("Value").GetValue(value)) };
            if (value is UnityEngine.Object asset && !(value is UnityEngine.ScriptableObject))
                return new JValue(asset.name);
            var fields = new JObject();
            foreach (FieldInfo field in Fields(type))
                fields[field.Name] = Write(field.GetValue(value));
            return fields;
        }

        // Reads a value of the given type; a ScriptableObject or class is filled into `into` when given.
        internal static object Read(JToken token, Type type, object into = null)
        {
            ES3Type userType = UserType(type);
            if (userType != null)
                return userType.Read(token, into);
            if (token.Type == JTokenType.Null)
                return null;
            if (type.IsEnum)
                return Enum.Parse(type, (string)token);
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
                return token.ToObject(type);
            if (type == typeof(DateTime))
                return DateTime.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), ((JArray)token).Count);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Read(token[i], type.GetElementType()), i);
                return array;
            }
            Type[] args = type.IsGenericType ? type.GetGenericArguments() : null;
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (JProperty property in ((JObject)token).Properties())
                    dictionary.Add(Read(new JValue(property.Name), args[0]), Read(property.Value, args[1]));
                return dictionary;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JToken element in (JArray)token)
                    list.Add(Read(element, args[0]));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
                return Activator.CreateInstance(type, Read(token["key"], args[0]), Read(token["value"], args[1]));
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(UnityEngine.ScriptableObject).IsAssignableFrom(type))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
                asset.name = (string)token;
                return asset;
            }
            object obj = into ?? (typeof(UnityEngine.ScriptableObject).IsAssignableFrom(type)
                ? UnityEngine.ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true));
            foreach (FieldInfo field in Fields(type))
                if (((JObject)token).TryGetValue(field.Name, out JToken fieldToken))
                    field.SetValue(obj, Read(fieldToken, field.FieldType));
            return obj;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!field.IsNotSerialized && !field.IsInitOnly)
                    yield return field;
        }
    }
}

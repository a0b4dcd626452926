// Stand-in for Easy Save 3's ES3Type family (no Easy Save here): the base of the game's ES3UserType_* serializers
// (ES3ScriptableObjectType, ES3ArrayType), ES3PropertiesAttribute and the built-in ES3Types.ES3Type_* the serializers name.
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using ES3Internal;

public abstract class ES3Type
{
    internal readonly Type type;
    protected internal int priority;

    protected ES3Type(Type type)
    {
        this.type = type;
    }

    internal virtual JToken Write(object value)
    {
        return ES3Json.Write(value);
    }

    internal virtual object Read(JToken token, object into)
    {
        return ES3Json.Read(token, type, into);
    }
}

// A ScriptableObject written and read only through its serializer's named properties.
public abstract class ES3ScriptableObjectType : ES3Type
{
    protected ES3ScriptableObjectType(Type type) : base(type) { }

    protected abstract void WriteScriptableObject(object obj, ES3Writer writer);

    protected abstract void ReadScriptableObject<T>(ES3Reader reader, object obj);

    internal override JToken Write(object value)
    {
        var writer = new ES3Writer();
        WriteScriptableObject(value, writer);
        return writer.json;
    }

    // Load fills a new instance, LoadInto the given one.
    internal override object Read(JToken token, object into)
    {
        if (token.Type == JTokenType.Null)
            return null;
        object obj = into ?? UnityEngine.ScriptableObject.CreateInstance(type);
        ReadScriptableObject<object>(new ES3Reader((JObject)token), obj);
        return obj;
    }
}

// An array written element by element through the element's serializer.
public abstract class ES3ArrayType : ES3Type
{
    private readonly ES3Type elementType;

    protected ES3ArrayType(Type type, ES3Type elementType) : base(type)
    {
        this.elementType = elementType;
    }

    internal override JToken Write(object value)
    {
        var array = new JArray();
        foreach (object element in (IList)value)
            array.Add(element == null ? JValue.CreateNull() : elementType.Write(element));
        return array;
    }

    internal override object Read(JToken token, object into)
    {
        if (token.Type == JTokenType.Null)
            return null;
        var array = Array.CreateInstance(type.GetElementType(), ((JArray)token).Count);
        for (int i = 0; i < array.Length; i++)
            array.SetValue(elementType.Read(token[i], null), i);
        return array;
    }
}

[AttributeUsage(AttributeTargets.Class)]
public class ES3PropertiesAttribute : Attribute
{
    public ES3PropertiesAttribute(params string[] members) { }
}

namespace ES3Types
{
    public class ES3Type_string : ES3Type
    {
        public static ES3Type Instance = new ES3Type_string();
        private ES3Type_string() : base(typeof(string)) { }
    }

    public class ES3Type_int : ES3Type
    {
        public static ES3Type Instance = new ES3Type_int();
        private ES3Type_int() : base(typeof(int)) { }
    }

    public class ES3Type_bool : ES3Type
    {
        public static ES3Type Instance = new ES3Type_bool();
        private ES3Type_bool() : base(typeof(bool)) { }
    }

    public class ES3Type_float : ES3Type
    {
        public static ES3Type Instance = new ES3Type_float();
        private ES3Type_float() : base(typeof(float)) { }
    }

    public class ES3Type_double : ES3Type
    {
        public static ES3Type Instance = new ES3Type_double();
        private ES3Type_double() : base(typeof(double)) { }
    }
}

// Stand-in for Easy Save 3's ES3Reader and ES3Writer (no Easy Save here): the named properties of one saved object,
// as the game's ES3UserType_* serializers write and read them.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ES3Internal;

public class ES3Writer
{
    internal readonly JObject json = new JObject();

    internal ES3Writer() { }

    // The serializer is picked from the value's runtime type.
    public void WriteProperty(string name, object value)
    {
        json[name] = ES3Json.Write(value);
    }

    public void WriteProperty(string name, object value, ES3Type type)
    {
        json[name] = value == null ? JValue.CreateNull() : type.Write(value);
    }
}

public class ES3Reader
{
    private readonly JObject json;
    private JToken current;

    internal ES3Reader(JObject json)
    {
        this.json = json;
    }

    // Names in file order; each name's value is the one Read or Skip takes next.
    public IEnumerable<string> Properties
    {
        get
        {
            foreach (JProperty property in json.Properties())
            {
                current = property.Value;
                yield return property.Name;
            }
        }
    }

    public T Read<T>()
    {
        return (T)ES3Json.Read(current, typeof(T));
    }

    public T Read<T>(ES3Type type)
    {
        return (T)type.Read(current, null);
    }

    // Values are parsed already, so the next name lines up without reading this one.
    public void Skip() { }
}

// Stand-in for Easy Save 3's ES3 and ES3Settings (no Easy Save here): a save file is a plain JSON object keyed by the save key,
// kept in Application.persistentDataPath; Location.Cache keeps the file in memory until StoreCachedFile.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ES3Internal;

public static class ES3
{
    public enum Location { File, Cache }

    // Cached files by path; cleared when the stand-in engine resets.
    private static readonly Dictionary<string, JObject> cache = new Dictionary<string, JObject>();

    static ES3()
    {
        UnityEngine.Engine.OnReset += cache.Clear;
    }

    public static void Save<T>(string key, T value, ES3Settings settings)
    {
        JObject file = Open(settings);
        file[key] = ES3Json.Write(value);
        if (settings.location == Location.File)
            WriteFile(settings.path, file);
    }

    public static T Load<T>(string key, ES3Settings settings)
    {
        return (T)ES3Json.Read(Find(key, settings), typeof(T));
    }

    public static void LoadInto<T>(string key, T obj)
    {
        LoadInto(key, obj, new ES3Settings());
    }

    public static void LoadInto<T>(string key, T obj, ES3Settings settings)
    {
        ES3Json.Read(Find(key, settings), typeof(T), obj);
    }

    // Reads the file from storage into the cache (an empty file when there is none yet).
    public static void CacheFile(string filePath)
    {
        cache[filePath] = ReadFile(filePath);
    }

    public static void StoreCachedFile(string filePath)
    {
        WriteFile(filePath, Open(new ES3Settings(filePath, Location.Cache)));
    }

    // A file used through the cache for the first time is read from storage.
    private static JObject Open(ES3Settings settings)
    {
        if (settings.location == Location.File)
            return ReadFile(settings.path);
        if (!cache.TryGetValue(settings.path, out JObject file))
            cache[settings.path] = file = ReadFile(settings.path);
        return file;
    }

    private static JToken Find(string key, ES3Settings settings)
    {
        if (!Open(settings).TryGetValue(key, out JToken token))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + settings.path + "\".");
        return token;
    }

    private static string FullPath(string filePath)
    {
        return Path.Combine(UnityEngine.Application.persistentDataPath, filePath);
    }

    private static JObject ReadFile(string filePath)
    {
        string path = FullPath(filePath);
        if (!File.Exists(path))
            return new JObject();
        using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None })
            return JObject.Load(reader);
    }

    private static void WriteFile(string filePath, JObject file)
    {
        File.WriteAllText(FullPath(filePath), file.ToString(Formatting.Indented));
    }
}

public class ES3Settings
{
    internal readonly string path = "SaveFile.es3";
    internal readonly ES3.Location location = ES3.Location.File;

    internal ES3Settings() { }

    public ES3Settings(string path, ES3.Location location)
    {
        this.path = path;
        this.location = location;
    }
}

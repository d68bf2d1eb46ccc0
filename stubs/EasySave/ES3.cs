// A small working replacement of Easy Save 3 (ES3), written from what the game's scripts call: each
// key is kept as JSON (System.Text.Json) in SaveFile.es3 in Application.persistentDataPath. A type
// that has a class ES3Types.ES3Type_<its name> beside it is written and read through that class;
// other types go through the serializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    static string Path => System.IO.Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    static ES3ObjectType TypeFor(Type type)
    {
        Type es3Type = type.Assembly.GetType("ES3Types.ES3Type_" + type.Name);
        return es3Type == null ? null : (ES3ObjectType)Activator.CreateInstance(es3Type);
    }

    public static void Save<T>(string key, T value)
    {
        JsonObject file = JsonFile.Read(Path);
        ES3ObjectType type = TypeFor(typeof(T));
        file[key] = type == null ? JsonSerializer.SerializeToNode(value, options) : type.Write(value);
        JsonFile.Write(Path, file);
    }

    public static T Load<T>(string key)
    {
        JsonNode node = JsonFile.Read(Path)[key] ?? throw new KeyNotFoundException($"Key \"{key}\" was not found in file \"SaveFile.es3\".");
        ES3ObjectType type = TypeFor(typeof(T));
        return type == null ? node.Deserialize<T>(options) : (T)type.Read<T>(node.AsObject());
    }

    public static bool KeyExists(string key) => JsonFile.Read(Path).ContainsKey(key);

    public static void DeleteFile() => File.Delete(Path);
}

public abstract class ES3Type
{
    protected ES3Type(Type type) { }
}

public abstract class ES3ObjectType : ES3Type
{
    protected ES3ObjectType(Type type) : base(type) { }

    protected abstract void WriteObject(object obj, ES3Writer writer);
    protected abstract void ReadObject<T>(ES3Reader reader, object obj);
    protected abstract object ReadObject<T>(ES3Reader reader);

    internal JsonObject Write(object obj)
    {
        var writer = new ES3Writer();
        WriteObject(obj, writer);
        return writer.json;
    }

    internal object Read<T>(JsonObject json) => ReadObject<T>(new ES3Reader(json));
}

[AttributeUsage(AttributeTargets.Class)]
public class ES3PropertiesAttribute : Attribute
{
    /// <summary>
    /// The member names are ignored here, unlike Easy Save, where they pick the members to save;
    /// types without an ES3Type_ class are written as System.Text.Json writes their public fields
    /// and properties.
    /// </summary>
    public ES3PropertiesAttribute(params string[] members) { }
}

public class ES3Writer
{
    internal readonly JsonObject json = new JsonObject();

    /// <summary>
    /// The ES3Type argument is ignored; the value is always serialized by System.Text.Json.
    /// </summary>
    public void WriteProperty(string name, object value, ES3Type type) => json[name] = JsonSerializer.SerializeToNode(value, ES3.options);

    public void WritePrivateField(string name, object obj) => WriteProperty(name, Field(obj, name).GetValue(obj), null);

    internal static FieldInfo Field(object obj, string name) =>
        obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
}

/// <summary>Read reads the property that Properties has reached.</summary>
public class ES3Reader
{
    readonly JsonObject json;
    string current;

    internal ES3Reader(JsonObject json) => this.json = json;

    public IEnumerable<string> Properties
    {
        get
        {
            foreach (var property in json)
            {
                current = property.Key;
                yield return current;
            }
        }
    }

    public T Read<T>(ES3Type type) => Read<T>();
    public T Read<T>() => json[current].Deserialize<T>(ES3.options);
    public void SetPrivateField(string name, object value, object obj) => ES3Writer.Field(obj, name).SetValue(obj, value);
    /// <summary>
    /// Does nothing here, because Read looks values up by name, unlike Easy Save, which moves past
    /// the unread value.
    /// </summary>
    public void Skip() { }
}

namespace ES3Types
{
    public class ES3Type_int : ES3Type
    {
        public static ES3Type Instance = new ES3Type_int();
        ES3Type_int() : base(typeof(int)) { }
    }

    public class ES3Type_bool : ES3Type
    {
        public static ES3Type Instance = new ES3Type_bool();
        ES3Type_bool() : base(typeof(bool)) { }
    }
}

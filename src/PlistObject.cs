using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Typed reads of the loaded config (PlistLoader.plistHashtable) by dotted path such as
/// "generator.generation.time", and typed reads and writes of SerializationInfo entries.
/// A config dictionary becomes a record through the record's (SerializationInfo, StreamingContext)
/// constructor; inside it, "{x, y[, z]}" strings become vectors and numbers take the type the
/// record asks for.
/// </summary>
public static class PlistObject<T>
{
    private static readonly StreamingContext _context = new StreamingContext(StreamingContextStates.All);

    //--------------------------------------
    // Config
    //--------------------------------------

    /// <summary>
    /// A missing key gives the type's default value.
    /// </summary>
    public static T getValue(string keyPath)
    {
        return (T)convert(valueByPath(keyPath), typeof(T));
    }

    public static T[] getArrayValue(string keyPath)
    {
        IList list = valueByPath(keyPath) as IList;
        if (null == list)
        {
            return null;
        }

        T[] result = new T[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            result[i] = (T)convert(list[i], typeof(T));
        }
        return result;
    }

    /// <summary>
    /// The dictionary at keyPath with every value turned into T, under the same keys.
    /// </summary>
    public static Hashtable getHashValue(string keyPath)
    {
        IDictionary dictionary = valueByPath(keyPath) as IDictionary;
        if (null == dictionary)
        {
            return null;
        }

        Hashtable result = new Hashtable();
        foreach (DictionaryEntry entry in dictionary)
        {
            result[entry.Key] = convert(entry.Value, typeof(T));
        }
        return result;
    }

    //--------------------------------------
    // SerializationInfo
    //--------------------------------------

    public static T getInfoValue(SerializationInfo info, string key)
    {
        return (T)info.GetValue(key, typeof(T));
    }

    /// <summary>
    /// A record is stored as a copy, so a record built from the info shares nothing with this one.
    /// </summary>
    public static void addInfoValue(SerializationInfo info, string key, T value)
    {
        info.AddValue(key, copy(value));
    }

    /// <summary>
    /// A missing key gives an empty dictionary.
    /// </summary>
    public static Dictionary<string, T> getInfoDictValue(SerializationInfo info, string key)
    {
        Dictionary<string, T> result = new Dictionary<string, T>();
        foreach (SerializationEntry entry in info)
        {
            if (entry.Name != key || null == entry.Value)
            {
                continue;
            }
            foreach (DictionaryEntry item in (IDictionary)entry.Value)
            {
                result.Add((string)item.Key, (T)convert(item.Value, typeof(T)));
            }
        }
        return result;
    }

    public static void addInfoDictValue(SerializationInfo info, string key, Dictionary<string, T> value)
    {
        Dictionary<string, T> copied = new Dictionary<string, T>();
        if (null != value)
        {
            foreach (KeyValuePair<string, T> pair in value)
            {
                copied.Add(pair.Key, (T)copy(pair.Value));
            }
        }
        info.AddValue(key, copied);
    }

    //--------------------------------------
    // Conversion
    //--------------------------------------

    private static object valueByPath(string keyPath)
    {
        object value = PlistLoader.plistHashtable;
        foreach (string key in keyPath.Split('.'))
        {
            IDictionary dictionary = value as IDictionary;
            if (null == dictionary)
            {
                return null;
            }
            value = dictionary[key];
        }
        return value;
    }

    private static object convert(object value, Type type)
    {
        if (null == value)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type.IsInstanceOfType(value))
        {
            return value;
        }

        IDictionary dictionary = value as IDictionary;
        if (null != dictionary)
        {
            SerializationInfo info = new SerializationInfo(type, new Converter());
            foreach (DictionaryEntry entry in dictionary)
            {
                info.AddValue((string)entry.Key, entry.Value);
            }
            return create(type, info);
        }

        string text = value as string;
        if (null != text && typeof(Vector2) == type)
        {
            return VectorUtils.parseVector2(text);
        }
        if (null != text && typeof(Vector3) == type)
        {
            return VectorUtils.tryToParseVector3(text);
        }
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private static object copy(object value)
    {
        BaseMetadata metadata = value as BaseMetadata;
        if (null == metadata)
        {
            return value;
        }

        SerializationInfo info = new SerializationInfo(value.GetType(), new FormatterConverter());
        metadata.GetObjectData(info, _context);
        return create(value.GetType(), info);
    }

    private static object create(Type type, SerializationInfo info)
    {
        return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { info, _context }, null);
    }

    /// <summary>
    /// Lets SerializationInfo.GetValue turn raw config values into the type a record reads.
    /// </summary>
    private class Converter : FormatterConverter, IFormatterConverter
    {
        object IFormatterConverter.Convert(object value, Type type)
        {
            return convert(value, type);
        }
    }
}

/*
 * Bridges LitJSON values to typed data. Each JsonData is turned into its text and passed to
 * ConvertUtils. CopyProperties fills a target's public properties from a JSON object's keys, and
 * RegisterCustomImporter lets JsonMapper read numbers into strings and strings into numbers.
 */
using System;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// LitJson
/// </summary>
public class LitJsonUtils
{
    /// <summary>
    /// LitJson.JsonData到int类型转换
    /// </summary>
    public static int ToInt32(JsonData source)
    {
        if (source == null)
        {
            throw new NullReferenceException("LitJsonUtils.ToInt32");
        }

        // The value is converted through its text, so both the JSON number 5 and the JSON string
        // "5" give 5.
        return ConvertUtils.ConvertTo<int>(source.ToString());
    }

    /// <summary>
    /// LitJson.JsonData转换到Bean
    /// </summary>
    public static object ConvertTo(JsonData source, Type targetType)
    {
        if (source == null)
        {
            return null;
        }

        // An array or object gives its JSON text (ToString gives only a label), which ConvertUtils
        // parses again for targets such as int[]; other values give their plain text.
        return ConvertUtils.ConvertTo(source.IsArray || source.IsObject ? source.ToJson() : source.ToString(), targetType);
    }

    /// <summary>
    /// LitJson.JsonData值复制到Bean
    /// </summary>
    public static void CopyProperties(JsonData source, object target, bool ignoreCase = true)
    {
        if (source == null || target == null)
        {
            return;
        }

        BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance;
        if (ignoreCase)
        {
            bindingFlags |= BindingFlags.IgnoreCase;
        }

        Type targetType = target.GetType();

        // 复制Json
        foreach (string key in source.Keys)
        {
            if (key != null)
            {
                PropertyInfo targetProperty = targetType.GetProperty(key, bindingFlags);
                if (targetProperty != null && targetProperty.CanWrite)
                {
                    // Each key's value is converted to the property's type; keys without a
                    // matching writable property are skipped.
                    var value = ConvertTo(source[key], targetProperty.PropertyType);
                    targetProperty.SetValue(target, value, null);
                }
            }
        }
    }

    public static void RegisterCustomImporter()
    {
        // Importer registration is global to JsonMapper and only affects later reads; afterwards a
        // JSON 12 fills a string field as "12", and a JSON "12" fills an int field as 12.
        JsonMapper.RegisterImporter<int, string>((source) => ConvertAnyToString(source));
        JsonMapper.RegisterImporter<long, string>((source) => ConvertAnyToString(source));
        JsonMapper.RegisterImporter<double, string>((source) => ConvertAnyToString(source));
        JsonMapper.RegisterImporter<string, double>(ConvertAnyToDouble);
        JsonMapper.RegisterImporter<string, int>(ConvertAnyToInt32);
        JsonMapper.RegisterImporter<string, long>(ConvertAnyToInt64);
    }

    static string ConvertAnyToString(object source)
    {
        return ConvertUtils.ConvertTo<string>(source);
    }

    static double ConvertAnyToDouble(object source)
    {
        return ConvertUtils.ConvertTo<double>(source);
    }

    static int ConvertAnyToInt32(object source)
    {
        return ConvertUtils.ConvertTo<int>(source);
    }

    static long ConvertAnyToInt64(object source)
    {
        return ConvertUtils.ConvertTo<long>(source);
    }
}

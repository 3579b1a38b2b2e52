/*
 * Converts a value to a requested type. Null stays null, an exact type match is returned as is,
 * array targets are parsed from the value's text as JSON, and everything else goes through
 * IConvertible. Values that are not IConvertible give null.
 */
using System;
using LitJson;
using UnityEngine;

public static class ConvertUtils
{
    public static object ConvertTo(object sourceValue, Type targetType)
    {
        if (sourceValue == null)
        {
            return null;
        }
        if (sourceValue.GetType() == targetType)
        {
            return sourceValue;
        }
        if (targetType.IsArray)
        {
            return ConvertToArray(sourceValue, targetType);
        }

        if (!(sourceValue is IConvertible))
        {
            return null;
        }
        // A null provider means current-culture formatting; "42" converted to int gives 42, and a
        // string that cannot be parsed throws.
        return ((IConvertible)sourceValue).ToType(targetType, null);
    }

    private static object ConvertToArray(object sourceValue, Type arrayType)
    {
        Type targetListItemType;
        if (arrayType == typeof(int[]))
        {
            targetListItemType = typeof(int);
        }
        else if (arrayType == typeof(string[]))
        {
            targetListItemType = typeof(string);
        }
        else if (arrayType == typeof(double[]))
        {
            targetListItemType = typeof(double);
        }
        else
        {
            // Only int[], string[] and double[] are handled; any other array type gives null.
            return null;
        }

        try
        {
            // The text must be a JSON array, so "[1,2,3]" for int[] yields {1,2,3}. Other JSON
            // yields null, and parse errors are logged and also yield null.
            JsonData jdata = LitJson.JsonMapper.ToObject(sourceValue == null ? "[]" : sourceValue.ToString());
            if (jdata.IsArray)
            {
                Array arr = Array.CreateInstance(targetListItemType, jdata.Count);
                int i = 0;
                foreach (object o in jdata)
                {
                    object value = LitJsonUtils.ConvertTo((JsonData)o, targetListItemType);
                    arr.SetValue(value, i++);
                }
                return arr;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        return null;
    }

    public static T ConvertTo<T>(this object sourceValue)
    {
        // A null result unboxed to a value-type T throws NullReferenceException.
        return (T)ConvertTo(sourceValue, typeof(T));
    }
}

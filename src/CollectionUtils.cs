/*
 * Static helpers over non-generic and generic collections: building a typed array with element
 * conversion, finding the first match, mapping into a list, and rendering contents as a bracketed,
 * delimited string. Null inputs mostly yield null or a default rather than an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 集合工具类
/// </summary>
public static class CollectionUtils
{
    public static object ToArray(ICollection collection, Type elementType)
    {
        if (collection == null)
        {
            return null;
        }

        // The length comes from Count, so the collection must not change while it is being copied.
        Array arr = Array.CreateInstance(elementType, collection.Count);
        int i = 0;
        foreach (var o in collection)
        {
            // Each element goes through ConvertUtils.ConvertTo, so the strings "1" and "2" with
            // elementType int become an int[] holding 1 and 2.
            arr.SetValue(ConvertUtils.ConvertTo(o, elementType), i++);
        }
        return arr;
    }

    /// <summary>
    /// 查找第一个满足条件的元素
    /// </summary>
    public static T Find<T>(IEnumerable<T> collection, Predicate<T> predicate)
    {
        if (collection == null)
        {
            return default(T);
        }
        // A null collection returns default before the predicate is checked, so a null predicate
        // only throws for a non-null collection.
        if (predicate == null)
        {
            throw new ArgumentNullException("predicate");
        }

        foreach (T item in collection)
        {
            if (predicate.Invoke(item))
            {
                return item;
            }
        }
        return default(T);
    }

    /// <summary>
    /// 在集合的每个元素上执行transformer，并收集结果到一个list
    /// </summary>
    public static IList<O> Collect<I, O>(IEnumerable inputCollection, TransformerFunc<I, O> transformer)
    {
        if (inputCollection == null)
        {
            return null;
        }

        IList<O> output = new List<O>();
        foreach (object item in inputCollection)
        {
            // Each item is cast to I, so an element of another type throws InvalidCastException.
            output.Add(transformer.Invoke((I)item));
        }
        return output;
    }

    /// <summary>
    /// 字典对象转字符串
    /// </summary>
    public static string ToString(IDictionary o, string delimiter = ",")
    {
        if (o == null)
        {
            return "null";
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("[");
        foreach (object entry in o)
        {
            // The delimiter goes before every item but the first. After "[" the length is 1, so
            // the items 1, 2, 3 give "[1,2,3]".
            if (builder.Length > 1)
            {
                builder.Append(delimiter);
            }
            builder.Append(entry);

        }
        builder.Append("]");
        return builder.ToString();
    }

    /// <summary>
    /// 集合对象转字符串
    /// </summary>
    public static string ToString(IEnumerable o, string delimiter = ",")
    {
        if (o == null)
        {
            return "null";
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("[");
        foreach (object item in o)
        {
            if (builder.Length > 1)
            {
                builder.Append(delimiter);
            }
            builder.Append(item);

        }
        builder.Append("]");
        return builder.ToString();
    }
}

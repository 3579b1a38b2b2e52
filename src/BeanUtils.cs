/*
 * Copies values onto an object by property name using reflection. First every readable public
 * property of the source is copied; then, when the source is an IDictionary, every string key is
 * copied. Each value passes through ConvertUtils.ConvertTo to the target property's type. Names
 * that are absent or read-only on the target are skipped.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class BeanUtils
{
    /**
	 * Copy the property values of the given source bean into the target bean.
	 * <p>Note: The source and target classes do not have to match or even be derived
	 * from each other, as long as the properties match. Any bean properties that the
	 * source bean exposes but the target bean does not will silently be ignored.
	 *
	 * @param source the source bean
	 * @param target the target bean
	 */
    public static void CopyProperties(object source, object target, bool ignoreCase = true)
    {
        if (source == null || target == null)
        {
            return;
        }

        BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance;
        if (ignoreCase)
        {
            // With IgnoreCase, a source property "name" fills a target property "Name".
            bindingFlags |= BindingFlags.IgnoreCase;
        }

        Type sourceType = source.GetType();
        Type targetType = target.GetType();

        PropertyInfo[] sourcePropertys = sourceType.GetProperties();
        // 复制bean
        foreach (PropertyInfo sourceProperty in sourcePropertys)
        {
            if (!sourceProperty.CanRead)
            {
                continue;
            }
            PropertyInfo targetProperty = targetType.GetProperty(sourceProperty.Name, bindingFlags);
            if (targetProperty != null && targetProperty.CanWrite)
            {
                // A value that is not IConvertible arrives as null, and a string like "abc" aimed
                // at an int property throws FormatException in the conversion.
                var value = ConvertUtils.ConvertTo(sourceProperty.GetValue(source, null), targetProperty.PropertyType);
                targetProperty.SetValue(target, value, null);
            }
        }

        // 复制字典
        IDictionary sourceDict = source as IDictionary;
        // Dictionary entries are applied after properties, so a key that shares a property's name
        // overrides the value copied above; a Hashtable {"Level": "3"} sets an int Level to 3.
        if (sourceDict != null)
        {
            foreach (var _key in sourceDict.Keys)
            {
                string key = _key as string;
                if (key != null)
                {
                    PropertyInfo targetProperty = targetType.GetProperty(key, bindingFlags);
                    if (targetProperty != null && targetProperty.CanWrite)
                    {
                        var value = ConvertUtils.ConvertTo(sourceDict[key], targetProperty.PropertyType);
                        targetProperty.SetValue(target, value, null);
                    }
                }
            }
        }
    }
}

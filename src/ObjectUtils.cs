/*
 * Null-tolerant helpers for equality and debug text. NullSafeEquals and EqualsArray call each
 * other to compare arrays element by element, nested arrays included. NullSafeToString turns any
 * value into text. ToStringReflection drives ReflectionToStringBuilder, which walks an object's
 * public instance fields, then its properties, and formats each value through NullSafeToString.
 */
using System;
using System.Reflection;
using System.Text;
using System.Collections;

public static class ObjectUtils
{
	static string NullString = "null";
	
	public static bool NullSafeEquals(object o1, object o2)
	{
		if (o1 == null && o2 == null) {
			return true;
		}
		else if (o1 == null || o2 == null) {
			return false;
		}
		else if (o1.GetType().IsArray && o2.GetType().IsArray) {
			return EqualsArray((Array) o1, (Array) o2);
		}
		else {
			return o1.Equals(o2);
		}
	}


	public static bool EqualsArray(System.Array o1, System.Array o2)
	{
		if (o1 == null && o2 == null) {
			return true;
		}
		else if (o1 == null || o2 == null) {
			return false;
		}

		if (o1.Length != o2.Length) {
			return false;
		}
		
		for(int i = 0; i < o1.Length; i++) {
			if (!NullSafeEquals (o1.GetValue(i), o2.GetValue(i))) {
				return false;
			}
		}

		return true;
	}
	
	public static string NullSafeToString(this Object o, bool displayNullString=true)
	{
		if (o == null) {
			return displayNullString ? NullString : null;
		}
		
		// String is checked before IEnumerable because a string would otherwise be treated as a
		// collection of characters.
		if (o.GetType() == typeof(string)) {
			return (string) o;
		}
		
		if (o.GetType().IsPrimitive) {
			return o.ToString();
		}
		
		IEnumerable iEnum = o as IEnumerable;
		
		if (iEnum != null) {
			return CollectionUtils.ToString(iEnum, ",");
		}
		
		return o.ToString();
	}

	public static string ToStringReflection(this object o)
	{
		ReflectionToStringBuilder builder = new ReflectionToStringBuilder(o);
		builder.Build();
		
		return builder.ToString();
	}
}

/// <summary>
/// Call Build once before ToString; a second Build appends another copy to the same buffer. An
/// object Foo with field X = 1 and property Y = "a" gives "{ Foo X = 1, Y = a}".
/// </summary>
internal class ReflectionToStringBuilder
{
	object _obj;
	int _nAppendFields = 0;
	
	StringBuilder _buff = new StringBuilder();
	
	string _fieldFormat = "{0} = {1}";
	
	public ReflectionToStringBuilder(object obj)
	{
		_obj = obj;
	}
	
	public void Build()
	{		
		Type t =  _obj.GetType();
		FieldInfo[] fields = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
		
		_buff.Append("{");
		_buff.Append(string.Format(" {0} ", t.Name));
		
		foreach (FieldInfo fieldInfo in fields)
		{
			string fieldName = fieldInfo.Name;
			object fieldValue = fieldInfo.GetValue(_obj);

			AppendField(fieldName, fieldValue);
		}

		PropertyInfo[] properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance);
		
		foreach (PropertyInfo prop in properties) {
			// An indexer needs an index to be read, so it is passed over.
			if (prop.GetIndexParameters().Length > 0) {
				continue;
			}
			string fieldName = prop.Name;
			// Property getters run here, so any side effects they have happen during formatting.
			object fieldValue = prop.GetValue(_obj, null);
			
			AppendField(fieldName, fieldValue);
		}
		
		_buff.Append("}");	
	}

	private void AppendField(string name, object value)
	{			
		// The separator goes before every entry except the first, counted across fields and
		// properties together.
		if (_nAppendFields > 0) {
			_buff.Append(", ");
		}

		_nAppendFields++;

		_buff.Append(string.Format(_fieldFormat, name, ObjectUtils.NullSafeToString(value)));
	}
	
	
	public override string ToString()
	{
		return _buff.ToString();
	}
}

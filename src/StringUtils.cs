/*
 * True only for non-null strings containing a non-whitespace character.
 */
using System;

public class StringUtils
{
	public static bool HasText(string s) {
		return s != null && s.Trim().Length > 0;
	}
}

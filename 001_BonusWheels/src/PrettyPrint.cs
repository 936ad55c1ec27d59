/*
 * Writes a value as indented text by recursion: printJSON hands an empty builder to Write, which
 * picks a form by checking the value's runtime type in a fixed order and recurses into members at
 * depth + 1. Separate, Close and Break handle the commas, line breaks and tab indents, so the
 * brackets line up by nesting depth.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

// Any value written as JSON text for logs: dictionaries as objects, lists as arrays, other objects by their public
// fields, engine objects by name.
public static class PrettyPrint
{
	public static string printJSON(object value, bool newLines = true, bool tabs = true)
	{
		StringBuilder text = new StringBuilder();
		Write(text, value, newLines, tabs, 0);
		return text.ToString();
	}

	private static void Write(StringBuilder text, object value, bool newLines, bool tabs, int depth)
	{
		// The cast makes the comparison use UnityEngine.Object's overloaded ==, so a destroyed
		// engine object prints as null rather than by its name.
		if (value == null || value is UnityEngine.Object && (UnityEngine.Object)value == null)
		{
			text.Append("null");
		}
		else if (value is string || value is Enum || value is DateTime || value is UnityEngine.Object)
		{
			text.Append('"').Append(value is UnityEngine.Object ? ((UnityEngine.Object)value).name : value.ToString()).Append('"');
		}
		else if (value is bool)
		{
			text.Append((bool)value ? "true" : "false");
		}
		else if (value is IFormattable)
		{
			// Numbers use the invariant culture, so 1.5 prints as 1.5 even where the locale writes
			// "1,5".
			text.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			IDictionary dict = (IDictionary)value;
			text.Append('{');
			int i = 0;
			foreach (DictionaryEntry entry in dict)
			{
				Separate(text, i++, newLines, tabs, depth + 1);
				text.Append('"').Append(entry.Key).Append("\": ");
				Write(text, entry.Value, newLines, tabs, depth + 1);
			}
			Close(text, i, '}', newLines, tabs, depth);
		}
		else if (value is IEnumerable)
		{
			text.Append('[');
			int i = 0;
			foreach (object item in (IEnumerable)value)
			{
				Separate(text, i++, newLines, tabs, depth + 1);
				Write(text, item, newLines, tabs, depth + 1);
			}
			Close(text, i, ']', newLines, tabs, depth);
		}
		else
		{
			text.Append('{');
			int i = 0;
			// Only public instance fields are written; properties and private fields are left out.
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Separate(text, i++, newLines, tabs, depth + 1);
				text.Append('"').Append(field.Name).Append("\": ");
				Write(text, field.GetValue(value), newLines, tabs, depth + 1);
			}
			Close(text, i, '}', newLines, tabs, depth);
		}
	}

	private static void Separate(StringBuilder text, int index, bool newLines, bool tabs, int depth)
	{
		// Every item but the first is preceded by a comma, and each item starts on its own line.
		// For example, [1, 2] with tabs at depth 0 becomes "[\n\t1,\n\t2\n]".
		text.Append(index > 0 ? "," : "");
		Break(text, newLines, tabs, depth);
	}

	private static void Close(StringBuilder text, int count, char bracket, bool newLines, bool tabs, int depth)
	{
		// An empty collection gets no break, so it closes on the same line as "[]" or "{}".
		if (count > 0)
		{
			Break(text, newLines, tabs, depth);
		}
		text.Append(bracket);
	}

	private static void Break(StringBuilder text, bool newLines, bool tabs, int depth)
	{
		// Without newLines a space stands in for each break and tabs are ignored, which gives "[
		// 1, 2 ]".
		text.Append(newLines ? "\n" : " ");
		if (newLines && tabs)
		{
			text.Append('\t', depth);
		}
	}
}

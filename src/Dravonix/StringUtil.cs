/*
 * Turns values into text by two paths: the template Format fills regex slots from positional
 * arguments or from public members of a context object read by reflection, while Format(object)
 * walks a value recursively through collections and public instance fields down to a fixed depth.
 * SensitiveFilter reads the shared Config.sensitivewords list on every call, so a changed list
 * applies at once.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Dravonix
{
    public static class StringUtil
    {
        /// <summary>
        /// Group 1 is the slot name of word characters, group 2 an optional format from the colon
        /// to the closing brace: "{gold:N0}" gives name "gold" and ":N0". Braces around anything
        /// else, such as "{a b}", do not match and stay as they are.
        /// </summary>
        private static readonly Regex Slot = new Regex(@"\{(\w+)(:[^}]*)?\}");

        /// <summary>
        /// Fills a template's slots: "{name}" takes the public field or property of that name on
        /// context, "{0}" the positional argument. A null value gives an empty text; a slot with
        /// nothing to fill it stays as written.
        /// </summary>
        public static string Format(string template, object context, params object[] args)
        {
            if (template == null)
                return null;
            return Slot.Replace(template, m =>
            {
                var name = m.Groups[1].Value;
                var format = m.Groups[2].Success ? m.Groups[2].Value.Substring(1) : null;
                object value;
                int index;
                // A name that parses as an integer is positional: "{1}" reads args[1]. \w has no
                // minus sign, so the index is never negative.
                if (int.TryParse(name, out index))
                {
                    if (args == null || index >= args.Length)
                        return m.Value;
                    value = args[index];
                }
                else
                {
                    if (context == null)
                        return m.Value;
                    var type = context.GetType();
                    // A public field is looked up first, and the property only when no field of
                    // that name exists; the lookup is case-sensitive.
                    var field = type.GetField(name);
                    var property = field == null ? type.GetProperty(name) : null;
                    if (field == null && property == null)
                        return m.Value;
                    value = field != null ? field.GetValue(context) : property.GetValue(context, null);
                }
                if (value == null)
                    return string.Empty;
                var formattable = value as IFormattable;
                // The format applies only to IFormattable values, using the current culture since
                // no provider is passed: 1234 in "{0:N0}" gives "1,234" in an English culture.
                // Other values ignore the format and use ToString.
                return format != null && formattable != null ? formattable.ToString(format, null) : value.ToString();
            });
        }

        /// <summary>
        /// Text of a value for logs: collections as [a, b], objects of the game and its protocols
        /// as Type{field=value, ...}.
        /// </summary>
        public static string Format(object value)
        {
            var builder = new StringBuilder();
            Append(builder, value, 0);
            return builder.ToString();
        }

        private static void Append(StringBuilder builder, object value, int depth)
        {
            if (value == null)
            {
                builder.Append("null");
                return;
            }
            var type = value.GetType();
            if (value is string || type.IsPrimitive || type.IsEnum || value is decimal || value is DateTime || value is TimeSpan)
            {
                builder.Append(value);
                return;
            }
            // Past depth 4 the walk prints "..." instead, which also ends object graphs that refer
            // back to themselves.
            if (depth > 4)
            {
                builder.Append("...");
                return;
            }
            // DictionaryEntry has no public fields, so without this branch it would print as its
            // type name; with it, a Hashtable prints as [a: 1, b: 2].
            if (value is DictionaryEntry)
            {
                var entry = (DictionaryEntry)value;
                Append(builder, entry.Key, depth + 1);
                builder.Append(": ");
                Append(builder, entry.Value, depth + 1);
                return;
            }
            if (value is IEnumerable)
            {
                builder.Append('[');
                bool first = true;
                foreach (var item in (IEnumerable)value)
                {
                    if (!first)
                        builder.Append(", ");
                    first = false;
                    Append(builder, item, depth + 1);
                }
                builder.Append(']');
                return;
            }
            // Only public instance fields are shown and properties are skipped; a type with no
            // public fields falls back to its ToString.
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            if (fields.Length == 0)
            {
                builder.Append(value);
                return;
            }
            builder.Append(type.Name).Append('{');
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                    builder.Append(", ");
                builder.Append(fields[i].Name).Append('=');
                Append(builder, fields[i].GetValue(value), depth + 1);
            }
            builder.Append('}');
        }

        /// <summary>
        /// The items' texts joined by ", ", or one per line.
        /// </summary>
        public static string FormatEnumerable(IEnumerable items, bool multiline)
        {
            var builder = new StringBuilder();
            foreach (var item in items)
            {
                // The separator depends on the text built so far, so a leading item that prints
                // empty, or null, drops the next separator: null then "a" gives "a".
                if (builder.Length > 0)
                    builder.Append(multiline ? "\n" : ", ");
                builder.Append(item);
            }
            return builder.ToString();
        }

        /// <summary>
        /// A config value as a designer reads it in a validation warning.
        /// </summary>
        public static string FormatForDesigner(object value)
        {
            if (value is string)
                return (string)value;
            // One argument binds to Format(object), not to the template overload, which needs a
            // context as well.
            return Format(value);
        }

        /// <summary>
        /// Masks every word of Config.sensitivewords with as many '*'.
        /// </summary>
        public static string SensitiveFilter(this string text)
        {
            if (string.IsNullOrEmpty(text) || Config.sensitivewords == null)
                return text;
            foreach (var word in Config.sensitivewords)
            {
                // The IndexOf test skips the regex when the word is absent; Escape makes regex
                // characters in a word match literally, and the stars keep the text's length.
                // Words apply in list order to the already masked text.
                if (!string.IsNullOrEmpty(word) && text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                    text = Regex.Replace(text, Regex.Escape(word), new string('*', word.Length), RegexOptions.IgnoreCase);
            }
            return text;
        }

        public static string TrimSpace(string text)
        {
            return text == null ? null : text.Trim();
        }
    }
}

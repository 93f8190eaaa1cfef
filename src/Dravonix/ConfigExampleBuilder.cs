using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// Fills the config's static tables with example values so that writing them shows every
    /// field: one row per table (its key field set to the row's key, counted up from 1 so that
    /// sub-tables sharing a base map do not clash), one item per list and array, one instance of
    /// each XmlInclude subtype in lists of a polymorphic type.
    /// </summary>
    public static class ConfigExampleBuilder
    {
        private static int nextKey;

        /// <summary>
        /// The [OData] static fields that have an XML file, i.e. not [NonXML].
        /// </summary>
        public static FieldInfo[] GetOXMLFields(Type type)
        {
            return TypeUtil.GetTagedFields(type, typeof(ODataAttribute))
                .Where(f => f.IsStatic && !f.IsDefined(typeof(NonXMLAttribute), false)).ToArray();
        }

        public static void SetStaticFieldsWithExample(IEnumerable<FieldInfo> fields)
        {
            nextKey = 1;
            foreach (var field in fields)
            {
                var odata = TypeUtil.GetAttribute<ODataAttribute>(field);
                field.SetValue(null, Example(field.FieldType, odata != null ? odata.key : "id", new Stack<Type>()));
            }
        }

        public static void ClearStaticFields(IEnumerable<FieldInfo> fields)
        {
            foreach (var field in fields)
            {
                field.SetValue(null, TypeUtil.InvokeDefaultConstructor(field.FieldType));
            }
        }

        /// <summary>
        /// An example of the type; null for a type met again inside itself, or one that cannot be
        /// created.
        /// </summary>
        private static object Example(Type type, string key, Stack<Type> path)
        {
            if (type == typeof(string))
                return string.Empty;
            if (type.IsPrimitive || type.IsEnum || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(decimal))
                return Activator.CreateInstance(type);
            if (path.Contains(type) || type.IsInterface || type == typeof(object))
                return null;
            path.Push(type);
            try
            {
                if (type.IsArray)
                {
                    var items = Items(type.GetElementType(), key, path);
                    var array = Array.CreateInstance(type.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                if (TypeUtil.IsSubclassOfList(type))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in Items(TypeUtil.GetListValueType(type), key, path))
                        list.Add(item);
                    return list;
                }
                if (TypeUtil.IsSubclassOfHashSet(type))
                {
                    var set = Activator.CreateInstance(type);
                    var add = type.GetMethod("Add");
                    foreach (var item in Items(TypeUtil.GetHashSetValueType(type), key, path))
                        add.Invoke(set, new[] { item });
                    return set;
                }
                if (TypeUtil.IsSubclassOfDictionary(type) || TypeUtil.IsSubclassOfObjectDictionary(type))
                    return DictionaryExample(type, key, path);
                if (type.IsAbstract)
                    return null;
                var obj = Activator.CreateInstance(type);
                FillFields(obj, path);
                return obj;
            }
            catch (Exception e)
            {
                LogMan.Warning("ConfigExampleBuilder: no example of {0}: {1}", type, e.Message);
                return null;
            }
            finally
            {
                path.Pop();
            }
        }

        /// <summary>
        /// One item, or one per XmlInclude subtype for a polymorphic type.
        /// </summary>
        private static List<object> Items(Type type, string key, Stack<Type> path)
        {
            var types = TypeUtil.GetXmlIncludeTypes(type);
            if (types.Length == 0)
                types = new[] { type };
            return types.Where(t => !t.IsAbstract).Select(t => Example(t, key, path)).Where(o => o != null).ToList();
        }

        private static object DictionaryExample(Type type, string key, Stack<Type> path)
        {
            Type keyType = TypeUtil.GetDictionaryKeyType(type), valueType = TypeUtil.GetDictionaryValueType(type);
            var dict = Activator.CreateInstance(type);
            object k = keyType == typeof(int) ? nextKey++ : Example(keyType, "id", path);
            object v = Example(valueType, "id", path);
            if (k == null || v == null)
                return dict;
            if (!valueType.IsValueType && keyType == typeof(int))
            {
                // Rows are stored without their key, which comes back from the row's key field.
                var keyField = valueType.GetField(key);
                if (keyField != null && keyField.FieldType == typeof(int))
                    keyField.SetValue(v, k);
                else if (keyField != null && keyField.FieldType.IsEnum)
                    k = Convert.ToInt32(keyField.GetValue(v));
            }
            if (dict is IDictionary)
                ((IDictionary)dict).Add(k, v);
            else
                ((IObjectDictionary)dict).AddObjectKeyAndValue(k, v);
            return dict;
        }

        private static void FillFields(object obj, Stack<Type> path)
        {
            foreach (var field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.IsInitOnly || field.IsDefined(typeof(XmlIgnoreAttribute), true) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    continue;
                var current = field.GetValue(obj);
                bool emptyCollection = current is ICollection && ((ICollection)current).Count == 0;
                if (current != null && !emptyCollection)
                    continue;
                var example = Example(field.FieldType, "id", path);
                if (example != null)
                    field.SetValue(obj, example);
            }
        }
    }
}

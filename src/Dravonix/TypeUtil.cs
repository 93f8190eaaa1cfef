/*
 * Answers reflection questions about types: which fields carry an attribute, whether a type is or
 * derives from a List, HashSet, Dictionary or ObjectDictionary, what its element, key and value
 * types are, which types it reaches, and how its name is written in C#. The classification and
 * element-type methods share FindGenericBase, which walks the base-class chain. The Get*Type
 * methods expect a type that the matching IsSubclassOf* check accepts. The only shared state is
 * the read-only alias table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// Reflection helpers for the config and save serializers and the code generators.
    /// </summary>
    public static class TypeUtil
    {
        /// <summary>
        /// Public static and instance fields carrying the attribute, in declaration order.
        /// </summary>
        public static FieldInfo[] GetTagedFields(Type type, Type attr)
        {
            // Non-public fields are included as well, and IsDefined with true also finds the
            // attribute when it is inherited. Sorting by MetadataToken is what gives declaration
            // order, since GetFields promises no order.
            return type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)
                .Where(f => f.IsDefined(attr, true)).OrderBy(f => f.MetadataToken).ToArray();
        }

        /// <summary>
        /// The attribute declared on the member itself, or null.
        /// </summary>
        public static T GetAttribute<T>(MemberInfo member) where T : Attribute
        {
            var attrs = member.GetCustomAttributes(typeof(T), false);
            // Only attributes on the member itself are read, not inherited ones. When several
            // match, the first one returned is used.
            return attrs.Length > 0 ? (T)attrs[0] : null;
        }

        private static bool IsGeneric(Type type, Type definition)
        {
            // A class that only derives from a generic type is not generic itself, so it never
            // matches here.
            return type.IsGenericType && type.GetGenericTypeDefinition() == definition;
        }

        private static Type FindGenericBase(Type type, Type definition)
        {
            // The walk starts at the type itself and returns the nearest match. Interfaces are
            // never visited, so only real base classes count.
            for (var t = type; t != null; t = t.BaseType)
            {
                if (IsGeneric(t, definition))
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Exactly Dictionary&lt;,&gt;: SerializableDictionary keeps its own XML form.
        /// </summary>
        public static bool IsDictionary(Type type)
        {
            // A class deriving from Dictionary<int, string> gives false here but true from
            // IsSubclassOfDictionary.
            return IsGeneric(type, typeof(Dictionary<,>));
        }

        public static bool IsObjectDictionary(Type type)
        {
            return IsGeneric(type, typeof(ObjectDictionary<,>));
        }

        public static bool IsSubclassOfDictionary(Type type)
        {
            return FindGenericBase(type, typeof(Dictionary<,>)) != null;
        }

        public static bool IsSubclassOfObjectDictionary(Type type)
        {
            return FindGenericBase(type, typeof(ObjectDictionary<,>)) != null;
        }

        public static bool IsSubclassOfList(Type type)
        {
            return FindGenericBase(type, typeof(List<>)) != null;
        }

        public static bool IsSubclassOfHashSet(Type type)
        {
            return FindGenericBase(type, typeof(HashSet<>)) != null;
        }

        /// <summary>
        /// Lists, dictionaries, object dictionaries and sets; arrays are not counted.
        /// </summary>
        public static bool IsCollection(Type type)
        {
            // Arrays give false because no array type has one of these four types in its base
            // chain.
            return IsSubclassOfList(type) || IsSubclassOfDictionary(type) || IsSubclassOfObjectDictionary(type) || IsSubclassOfHashSet(type);
        }

        public static Type GetDictionaryKeyType(Type type)
        {
            // Dictionary is tried before ObjectDictionary. A type with neither leaves t null, and
            // the next line throws a NullReferenceException.
            var t = FindGenericBase(type, typeof(Dictionary<,>)) ?? FindGenericBase(type, typeof(ObjectDictionary<,>));
            return t.GetGenericArguments()[0];
        }

        public static Type GetDictionaryValueType(Type type)
        {
            var t = FindGenericBase(type, typeof(Dictionary<,>)) ?? FindGenericBase(type, typeof(ObjectDictionary<,>));
            return t.GetGenericArguments()[1];
        }

        public static Type GetListValueType(Type type)
        {
            // A type that is not a List subclass makes FindGenericBase return null, so this
            // throws.
            return FindGenericBase(type, typeof(List<>)).GetGenericArguments()[0];
        }

        public static Type GetHashSetValueType(Type type)
        {
            return FindGenericBase(type, typeof(HashSet<>)).GetGenericArguments()[0];
        }

        public static Type GetCollectionValueType(Type type)
        {
            if (IsSubclassOfList(type))
                return GetListValueType(type);
            if (IsSubclassOfHashSet(type))
                return GetHashSetValueType(type);
            // Any type that is neither a list nor a set falls through to here. If it is not a
            // dictionary either, the call throws.
            return GetDictionaryValueType(type);
        }

        /// <summary>
        /// An array type gives a zero-length array.
        /// </summary>
        public static object InvokeDefaultConstructor(Type type)
        {
            // Array types have no parameterless constructor, so Activator cannot build them.
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            return Activator.CreateInstance(type);
        }

        public static object InvokeCopyConstructor(Type type, object src)
        {
            // Activator picks the constructor whose parameter matches the runtime type of src.
            return Activator.CreateInstance(type, src);
        }

        /// <summary>
        /// Adds each row under the int (or enum) value of its key field. A null row or a repeated
        /// key is logged with the prefix and skipped.
        /// </summary>
        public static void UpdateDictionary<TK>(IDictionary dict, ICollection rows, FieldInfo keyField, string prefix)
        {
            if (rows == null)
                return;
            foreach (var row in rows)
            {
                if (row == null)
                {
                    LogMan.Warning("{0}: empty row skipped", prefix);
                    continue;
                }
                var raw = keyField.GetValue(row);
                // Enum keys are boxed as int, so TK must be int for them. Other keys are unboxed
                // as they are, so TK must equal the field's type. For example, an enum value 3
                // becomes the key 3.
                TK key = (TK)(object)(raw is Enum ? Convert.ToInt32(raw) : raw);
                // Checking first keeps Add from throwing on a repeated key, so one duplicate
                // cannot stop the whole load.
                if (dict.Contains(key))
                {
                    LogMan.Warning("{0}: duplicate key {1} skipped", prefix, key);
                    continue;
                }
                dict.Add(key, row);
            }
        }

        /// <summary>
        /// Every type reachable from the type's public fields, element, key and value types, and
        /// XmlInclude subtypes, the type itself included.
        /// </summary>
        public static HashSet<Type> TraversalGetRelatedFieldTypes(Type type)
        {
            var found = new HashSet<Type>();
            var pending = new Stack<Type>();
            pending.Push(type);
            while (pending.Count > 0)
            {
                var t = pending.Pop();
                // found.Add returning false marks a type already seen, which ends cycles such as a
                // class holding a field of its own type.
                if (t == null || !found.Add(t))
                    continue;
                if (t.IsArray)
                    pending.Push(t.GetElementType());
                // Array element types and generic arguments are pushed before the System check. A
                // List<ConfX> therefore still reaches ConfX, while List's own fields are never
                // read.
                if (t.IsGenericType)
                {
                    foreach (var a in t.GetGenericArguments())
                        pending.Push(a);
                }
                // Primitives, enums, strings, types without a namespace and types in namespaces
                // starting with System are still added to found. Only their fields and XmlInclude
                // subtypes are not explored.
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == null || t.Namespace.StartsWith("System"))
                    continue;
                // Only public fields are followed, both static and instance.
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                    pending.Push(f.FieldType);
                foreach (var sub in GetXmlIncludeTypes(t))
                    pending.Push(sub);
            }
            return found;
        }

        private static readonly Dictionary<Type, string> aliases = new Dictionary<Type, string>
        {
            { typeof(int), "int" }, { typeof(long), "long" }, { typeof(short), "short" }, { typeof(byte), "byte" },
            { typeof(uint), "uint" }, { typeof(ulong), "ulong" }, { typeof(ushort), "ushort" }, { typeof(sbyte), "sbyte" },
            { typeof(float), "float" }, { typeof(double), "double" }, { typeof(bool), "bool" }, { typeof(string), "string" },
            { typeof(char), "char" }, { typeof(decimal), "decimal" }, { typeof(object), "object" },
        };

        /// <summary>
        /// The C# spelling: "ObjectDictionary&lt;int, ConfAccess&gt;", "ConfTask.Bonus[]".
        /// </summary>
        public static string GetTypeNameWithNest(Type type)
        {
            string alias;
            // The alias check comes first and also applies inside arrays and generic arguments
            // through recursion. For example, List<Int32> prints as List<int>.
            if (aliases.TryGetValue(type, out alias))
                return alias;
            if (type.IsArray)
                return GetTypeNameWithNest(type.GetElementType()) + "[]";
            // For ObjectDictionary<int, ConfAccess>, the name "ObjectDictionary`2" is trimmed to
            // "ObjectDictionary", and then "<int, ConfAccess>" is appended.
            string name = type.IsGenericType ? GetGenericTypeName(type) : type.Name;
            if (type.IsGenericType)
                name += "<" + string.Join(", ", type.GetGenericArguments().Select(GetTypeNameWithNest).ToArray()) + ">";
            // Nested types are prefixed with their declaring type, recursively, as in
            // ConfTask.Bonus. Generic parameters keep their bare name.
            if (type.IsNested && !type.IsGenericParameter)
                return GetTypeNameWithNest(type.DeclaringType) + "." + name;
            return name;
        }

        /// <summary>
        /// The generic type's name without its arity, e.g. "SerializableHash".
        /// </summary>
        public static string GetGenericTypeName(Type type)
        {
            var name = type.Name;
            int tick = name.IndexOf('`');
            // "List`1" becomes "List". A name without a backtick is returned unchanged.
            return tick < 0 ? name : name.Substring(0, tick);
        }

        public static Type[] GetXmlIncludeTypes(Type type)
        {
            // false means XmlInclude attributes on base classes are not collected.
            return type.GetCustomAttributes(typeof(XmlIncludeAttribute), false).Cast<XmlIncludeAttribute>().Select(a => a.Type).ToArray();
        }

        /// <summary>
        /// Every non-abstract type of the type's assembly that can be assigned to it, itself included.
        /// </summary>
        public static IEnumerable<Type> GetDerived(Type type)
        {
            // Interfaces count as abstract, so they are never returned. Only the assembly that
            // declares the type is searched.
            return type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t));
        }

        /// <summary>
        /// Pads with default values or cuts the list to exactly count items.
        /// </summary>
        public static void ResizeGenericList<T>(List<T> list, int count)
        {
            // Cutting 5 items to a count of 2 removes 3 items starting at index 2. A negative
            // count makes RemoveRange throw.
            if (list.Count > count)
                list.RemoveRange(count, list.Count - count);
            // Growing 2 items to a count of 4 appends two default(T) values, which are null for
            // reference types.
            while (list.Count < count)
                list.Add(default(T));
        }
    }
}

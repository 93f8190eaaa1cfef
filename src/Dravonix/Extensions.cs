/*
 * Small extension helpers: a linear search over arrays, reflection lookups that fetch a public
 * member by name and check its type, type helpers that forward to TypeUtil, and string conversion
 * that accepts null. The reflection helpers return false or default(T), rather than throwing, when
 * the object is null, the member is absent, or the member's type cannot be assigned to T.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dravonix
{
    public static class ArrayExtension
    {
        /// <summary>
        /// Scans from index 0 and returns the first position whose element Equals target, or -1
        /// when none does; for {3,5,3} and 3 it returns 0.
        /// </summary>
        public static int IndexOfEx<T>(this T[] list, T target)
        {
            for (int i = 0, lenght = list.Length; i < lenght; ++i)
            {
                if (list[i].Equals(target))
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public static class ReflectionExtension
    {
        public static bool HasFieldEx<T>(this object obj, string name)
        {
            if (obj == null)
            {
                return false;
            }
            Type type = obj.GetType();
            // Type.GetField with only a name finds public instance or static fields, not private
            // ones.
            FieldInfo field = type.GetField(name);
            // IsAssignableFrom lets T be the field's own type or any base type or interface of it,
            // so asking for object accepts every field.
            return field != null && typeof(T).IsAssignableFrom(field.FieldType);
        }

        public static T GetFieldEx<T>(this object obj, string name)
        {
            if (obj == null)
            {
                return default(T);
            }
            Type type = obj.GetType();
            FieldInfo field = type.GetField(name);
            if (field != null && typeof(T).IsAssignableFrom(field.FieldType))
            {
                return (T)field.GetValue(obj);
            }
            return default(T);
        }

        /// <summary>
        /// Tries a public field first, then a readable property with a public getter, then a public
        /// parameterless method, each with the same check on T; the first match wins, so a field
        /// hides a property or method of the same name.
        /// </summary>
        public static T GetValueEx<T>(this object obj, string name)
        {
            if (obj == null)
            {
                return default(T);
            }
            Type type = obj.GetType();
            FieldInfo field = type.GetField(name);
            if (field != null && typeof(T).IsAssignableFrom(field.FieldType))
            {
                return (T)field.GetValue(obj);
            }
            PropertyInfo property = type.GetProperty(name);
            if (property != null && property.CanRead)
            {
                MethodInfo getter = property.GetGetMethod();
                if (getter != null && typeof(T).IsAssignableFrom(getter.ReturnType))
                {
                    return (T)getter.Invoke(obj, null);
                }
            }
            MethodInfo method = type.GetMethod(name, Type.EmptyTypes);
            if (method != null && typeof(T).IsAssignableFrom(method.ReturnType))
            {
                return (T)method.Invoke(obj, null);
            }
            return default(T);
        }
    }

    public static class TypeExtension
    {
        public static IEnumerable<Type> GetDerived(this Type type)
        {
            return TypeUtil.GetDerived(type);
        }

        public static T GetAttribute<T>(this FieldInfo field) where T : Attribute
        {
            return TypeUtil.GetAttribute<T>(field);
        }
    }

    public static class ToStringExtension
    {
        public static string ToStringEx(this object obj)
        {
            if (obj == null)
                return "null";
            if (obj is string)
                return (string)obj;
            return obj.ToString();
        }

        public static string ToStringEx(this List<int> list)
        {
            if(list == null || list.Count == 0)
            {
                return "null"; 
            }
            // Each number is followed by one space, so {1,2} yields "1 2 " with a trailing space;
            // an empty list gives "null", the same as a null one.
            string combinString = string.Empty;
            foreach(int item in list)
            {
                combinString += item.ToString();
                combinString += " ";
            }

            return combinString;
        }

    }
}

/*
 * Walks an object graph by reflection from a root and sorts the values of fields marked LeakCheck
 * into a leaked or not-leaked table, each keyed by a dotted path. It follows only fields marked
 * LeakCheckChildren, plus every entry of any dictionary it meets. A non-null value counts as
 * leaked, except that a delegate counts only when a target in its invocation list is not an
 * IBeanType. A visited set makes cycles and shared objects walk once. That set and both tables
 * live as long as the instance, so results accumulate across calls on the same checker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections;

namespace Dravonix
{
    public class BeanLeakCheck
    {
        public BeanLeakCheck()
        {
        }

        /// <summary>
        /// Each child path is the parent path plus "." and the field or key name, so a root given
        /// an empty path yields paths like ".bean.field". Value types stay out of visited because
        /// the set compares by Equals, so two equal structs at different paths would otherwise be
        /// skipped.
        /// </summary>
        public void CheckChildrenLeak(string path, object data)
        {
            if (data == null)
            {
                return;
            }
            Type t = data.GetType();
            if (!t.IsValueType && visited.Contains(data))
            {
                return;
            }
            if (!t.IsValueType)
            {
                visited.Add(data);
            }

            // Dictionary entries are walked whether or not anything marks them, and the
            // dictionary's own fields are still scanned below.
            if (data is IDictionary)
            {
                IDictionary d = data as IDictionary;
                ICollection keys = d.Keys;
                foreach (object key in keys)
                {
                    CheckChildrenLeak(path + "." + GetKeyName(key), d[key]);
                }
            }

            // Fields come from the runtime type only; with these flags GetFields does not return
            // private fields declared on base classes.
            FieldInfo[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo fieldInfo in fields)
            {
                // A field carrying both attributes is both classified and walked.
                if (fieldInfo.GetAttribute<LeakCheckAttribute>() != null)
                {
                    CheckValueLeak(path + "." + fieldInfo.Name, fieldInfo.GetValue(data));
                }
                if (fieldInfo.GetAttribute<LeakCheckChildrenAttribute>() != null)
                {
                    CheckChildrenLeak(path + "." + fieldInfo.Name, fieldInfo.GetValue(data));
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws if the path is already in that table, e.g. when two dictionary
        /// keys give the same ToString text.
        /// </summary>
        public void CheckValueLeak(string path, object data)
        {
            if (IsValueLeaked(data))
            {
                leaked.Add(path, data);
            }
            else
            {
                notleaked.Add(path, data);
            }
        }

        public Dictionary<string, object> Leaked()
        {
            return leaked;
        }

        public Dictionary<string, object> NotLeaked()
        {
            return notleaked;
        }

        /// <summary>
        /// Gives the reason text for the log: "-" for null or for a delegate whose targets are all
        /// beans or static, the first non-bean target's type name for other delegates, else "not
        /// null".
        /// </summary>
        public string LeakReason(object data)
        {
            if (data == null)
            {
                return "-";
            }
            if (data is Delegate)
            {
                Type targetType = FindNoneBeanTargetType(data as Delegate);
                if (targetType != null)
                {
                    return string.Format("contain delegate target type [{0}]", targetType.Name);
                }
                else
                {
                    return "-";
                }
            }
            return "not null";
        }

        /// <summary>
        /// Mirrors LeakReason: null is no leak, a delegate is a leak only when
        /// FindNoneBeanTargetType finds a type, and any other value is a leak.
        /// </summary>
        private bool IsValueLeaked(object data)
        {
            if (data == null)
            {
                return false;
            }
            if (data is Delegate)
            {
                return FindNoneBeanTargetType(data as Delegate) != null;
            }
            return true;
        }

        /// <summary>
        /// Static methods have a null Target and are passed over. A single-cast delegate's
        /// invocation list holds only itself, so the d != root test stops the recursion there; a
        /// multicast delegate recurses into each of its parts.
        /// </summary>
        private Type FindNoneBeanTargetType(Delegate root)
        {
            if (root == null)
            {
                return null;
            }
            if (root.Target != null)
            {
                if (!(root.Target is IBeanType))
                {
                    return root.Target.GetType();
                }
            }
            Delegate[] subDelegates = root.GetInvocationList();
            foreach (Delegate d in subDelegates)
            {
                if (d != root)
                {
                    Type found = FindNoneBeanTargetType(d);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// null prints as "null", a Type as its short name (typeof(List&lt;int&gt;) gives
        /// "List`1"), anything else through ToString.
        /// </summary>
        private string GetKeyName(object key)
        {
            if (key == null)
            {
                return "null";
            }
            if (key is Type)
            {
                return (key as Type).Name;
            }
            return key.ToString();
        }

        readonly Dictionary<string, object> leaked = new Dictionary<string, object>(stringEqualityComparer.Instance);
        readonly Dictionary<string, object> notleaked = new Dictionary<string, object>(stringEqualityComparer.Instance);

        readonly HashSet<object> visited = new HashSet<object>();
    }
}

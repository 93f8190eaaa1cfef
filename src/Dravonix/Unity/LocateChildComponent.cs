/*
 * Fills null fields marked LocateChildComponent on a Unity object with a component of the field's
 * type. TypeUtil lists the fields, and GetComponentInChildrenEx looks up the component under a
 * container with ErrorBehaviour.LogError. Fields already holding a value are left alone, so
 * repeated calls only fill gaps.
 */
using System;
using Dravonix;
using Dravonix.UI;
using UnityEngine;

namespace Dravonix.Unity
{
    class LocateChildComponent
    {
        
        public static void UpdateEmptyTags(UnityEngine.Object target, Transform container)
        {
            if (target == null || container == null)
            {
                return;
            }
            var fields = TypeUtil.GetTagedFields(target.GetType(), typeof(LocateChildComponentAttribute));
            foreach (var field in fields)
            {
                // This is a plain object comparison, so a field that holds a destroyed Unity
                // object counts as set.
                if (field.GetValue(target) == null)
                {
                    field.SetValue(target, container.gameObject.GetComponentInChildrenEx(field.FieldType, ErrorBehaviour.LogError));
                }
            }
        }
    }

    public class LocateChildComponentAttribute : System.Attribute
    {
    }
}

/*
 * Marks GUI objects that the animation classes move, and stores each one's recorded rest
 * transform. ListComponents gathers the animatable components on an object and its descendants,
 * leaving out any that appear in another gathered component's children array. Record copies the
 * current local transform into the Origin fields, and Reset copies it back. AlphaProxy puts panels
 * and widgets behind one Alpha property, which subclasses supply through AlphaProxies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 标记为可动画的组件。
/// </summary>
///
public abstract class GUIAnimationComponent : MonoBehaviour
{
    /// <summary>
    /// This is the rest local position that every offset in the animation classes is added to;
    /// MoveOrigin rewrites it.
    /// </summary>
    public Vector3 OriginPosition;
    public Vector3 OriginScale;
    public Quaternion OriginRotation;

    /// <summary>
    /// Components listed here are removed from ListComponents results. Each gathered component's
    /// array must be non-null, because SelectMany enumerates it.
    /// </summary>
    public GUIAnimationComponent[] children;

    public static IEnumerable<GUIAnimationComponent> ListComponents(GameObject obj)
    {
        // GetComponentsInChildren already includes the object's own components, so the Union below
        // removes the duplicates by reference and keeps first-seen order.
        var descendentComponents = obj.GetComponentsInChildren<GUIAnimationComponent>();
        var selfComponents = obj.GetComponents<GUIAnimationComponent>();
        var components = selfComponents == null ? descendentComponents : descendentComponents.Union(selfComponents);
        // The result is lazy, so the children arrays are read each time it is enumerated.
        return components.Except(components.SelectMany(x => x.children));
    }

    public static IEnumerable<GUIAnimationComponent> ListComponents(IEnumerable<GameObject> objs)
    {
        // The results are concatenated in the order of objs; an element reachable from two objects
        // appears twice.
        foreach (var components in objs.Select(ListComponents))
        {
            foreach (var component in components)
            {
                yield return component;
            }
        }
    }

    /// <summary>
    /// 重置。
    /// </summary>
    public static void Reset(GameObject obj)
    {
        foreach (var component in ListComponents(obj))
        {
            var trans = component.transform;
            trans.localPosition = component.OriginPosition;
            trans.localRotation = component.OriginRotation;
            trans.localScale = component.OriginScale;
        }
    }

    /// <summary>
    /// 记录。
    /// </summary>
    public static void Record(GameObject obj)
    {
        foreach (var component in ListComponents(obj))
        {
            component.OriginPosition = component.transform.localPosition;
            component.OriginRotation = component.transform.localRotation;
            component.OriginScale = component.transform.localScale;
        }
    }

    public abstract class AlphaProxy
    {
        public abstract float Alpha { get; set; }

        public class Panel : AlphaProxy
        {
            public Panel(UIPanel panel)
            {
                this.panel = panel;
            }

            public override float Alpha { get { return panel.alpha; } set { panel.alpha = value; } }

            private UIPanel panel;
        }

        public class Widget : AlphaProxy
        {
            public Widget(UIWidget widget)
            {
                this.widget = widget;
            }

            public override float Alpha { get { return widget.alpha; } set { widget.alpha = value; } }
            private readonly UIWidget widget;
        }
    }

    public abstract IEnumerable<AlphaProxy> AlphaProxies { get; }
}

/*
 * Extension helpers for UI widgets and Unity objects; most setters return silently on a null
 * target, so callers can apply them to optional references. Darkening tints sprites grey or white
 * through SetColorEx, which keeps each widget's own alpha. SetButtonEnabledEx combines button
 * flags, collider toggling and darkening in one call. Component lookups report a missing or
 * repeated component through HandleError, where an ErrorBehaviour argument chooses between
 * ignoring, logging at a level, or throwing.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    public static class UIExtension
    {
        /// <summary>
        /// White is the neutral tint that undoes darkening and grey is the darkened tint;
        /// SetColorEx keeps the widget's alpha for both.
        /// </summary>
        private static readonly global::UnityEngine.Color ColorClear = global::UnityEngine.Color.white;
        private static readonly global::UnityEngine.Color ColorDarken = global::UnityEngine.Color.grey;

        public static void SetGradientEx(this UIGradientLabel label, UIGradientLabel.GradientParams gradient)
        {
            if (label != null)
            {
                label.Gradient = gradient;
            }
        }

        public static void SetGradientEx(this UILabel label, UIGradientLabel.GradientParams gradient)
        {
            (label as UIGradientLabel).SetGradientEx(gradient);
        }

        public static void SetTextEx(this UILabel label, object obj)
        {
            if (label != null)
            {
                // A null object sets the text to null instead of calling ToString.
                label.text = (obj != null ? obj.ToString() : null);
            }
        }
        public static void SetTextEx(this UILabel label, object obj , Color color)
        {
            if (label != null)
            {
                label.text = (obj != null ? obj.ToString() : null);
                label.color = color;
            }
        }

        public static void SetTextEx(this UIButton btn, object obj)
        {
            if (btn != null)
            {
                // Only the first UILabel found under the button gets the text, and the label
                // overload ignores a button without one.
                var label = btn.GetComponentInChildren<UILabel>();
                label.SetTextEx(obj);
            }
        }

        public static void SetTextEx(this UIInput label, object obj)
        {
            if (label != null)
            {
                label.text = (obj != null ? obj.ToString() : null);
            }
        }

        public static void SetDefaultTextEx(this UIInput label, object obj)
        {
            if (label != null)
            {
                label.defaultText = (obj != null ? obj.ToString() : null);
            }
        }

        public static void SetSliderStepEx(this UISlider slider, int step)
        {
            if (slider != null)
            {
                // Maps a step index onto 0..1; with numberOfSteps 5, step 2 gives 2 / 4 = 0.5 and
                // step 4 gives 1.
                slider.sliderValue = (float)step / (slider.numberOfSteps - 1);
            }
        }
        public static void SetSliderValueEx(this UISlider slider, float value)
        {
            if (slider != null)
            {
                slider.sliderValue = value;
            }
        }

        public static void SetActiveEx(this GameObject go, bool active)
        {
            // SetActive is skipped when activeSelf already matches, unlike the Component overload
            // below, which always calls it.
            if (go != null && go.activeSelf != active)
            {
                go.SetActive(active);
            }
        }
        public static void SetActiveEx(this Component go, bool active)
        {
            if (go != null)
            {
                go.gameObject.SetActive(active);
            }
        }

        public static void SetActiveEx(this UIWidget widget, bool active)
        {
            if (widget != null)
            {
                // The GameObject is always activated and visibility follows only the widget's
                // enabled flag, so an inactive object is switched on even when active is false.
                widget.gameObject.SetActiveEx(true);
                widget.enabled = active;
            }
        }

        public static void SetActiveEx(this GUICardListItem item, bool active)
        {
            if (item != null)
            {
                item.gameObject.SetActiveEx(active);
            }
        }
        
        public static void SetEnabledEx(this Collider comp, bool enable)
        {
            if (comp != null)
            {
                comp.enabled = enable;
            }
        }

        public static void SetEnabledEx(this UIWidget widget, bool enable)
        {
            if (widget != null)
            {
                widget.enabled = enable;
            }
        }

        public static void SetButtonLabelEx(this Collider col, string text)
        {
            // Sets the text of the first UILabel under the collider; nothing happens when none is
            // found.
            var label = col.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = text;
            }
        }

        public static void SetButtonEnabledEx(this Collider col, bool enabled, bool darkenIfNeeded = false)
        {
            // Returns early when the collider already has the requested state, so button flags and
            // sprite tints stay unchanged then, even if darkenIfNeeded differs from the last call.
            if (col == null || col.enabled == enabled)
            {
                return;
            }
            // Ignore makes a missing UIButton or UIImageButton yield null, which the null-checking
            // SetEnabledEx overloads skip.
            col.gameObject.GetComponentEx<UIButton>(ErrorBehaviour.Ignore).SetEnabledEx(enabled);
            col.gameObject.GetComponentEx<UIImageButton>(ErrorBehaviour.Ignore).SetEnabledEx(enabled);
            col.enabled = enabled;
            // Inactive children are included, so hidden sprites are tinted too and look right once
            // shown.
            var widgets = col.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < widgets.Length; ++i)
            {
                // Sprites turn grey only when disabling with darkenIfNeeded set; enabling always
                // restores white.
                widgets[i].SetDarkenEx(darkenIfNeeded && !enabled);
            }
        }

        public static void SetEnabledEx(this UIButton btn, bool enabled)
        {
            if (btn != null)
            {
                btn.isEnabled = enabled;
            }
        }
        public static void SetEnabledEx(this UIImageButton btn, bool enabled)
        {
            if (btn != null)
            {
                btn.isEnabled = enabled;
            }
        }

        public static void SetSpriteNameEx(this UISprite sprite, string name, bool resize = false)
        {
            if (sprite != null)
            {
                // A null name, a missing atlas, or a name not found in the atlas all leave the
                // sprite disabled.
                if (name == null)
                {
                    sprite.enabled = false;
                }
                else
                {
                    if (sprite.atlas != null)
                    {
                        UIAtlas.Sprite curAtlasSprite;
                        if ((curAtlasSprite = sprite.atlas.GetSprite(name)) != null)
                        {
                            sprite.enabled = true;
                            sprite.spriteName = name;

                            if (resize)
                            {
                                // Scales to the sprite's outer rectangle; the two-argument Vector3
                                // constructor sets z to 0.
                                sprite.transform.localScale = new Vector3(
                                    curAtlasSprite.outer.width,
                                    curAtlasSprite.outer.height
                                    );
                            }
                            return;
                        }
                    }
                    sprite.enabled = false;
                }
            }
        }

        public static void SetSpriteAtlasEx(this UISprite sprite, UIAtlas atlas)
        {
            if (sprite != null)
            {
                sprite.atlas = atlas;
            }
        }

        /// <summary>
        /// Swaps the atlas material (asset injection) without rebuilding the widgets that use it.
        /// </summary>
        public static void SetMaterialWithoutMarkedDirty(this UIAtlas atlas, Material material)
        {
            atlas.spriteMaterial = material;
        }

        public static void SetColorEx(this UIWidget widget, Color color)
        {
            if (widget != null)
            {
                // The widget's current alpha replaces the passed colour's alpha; for example grey
                // sent to a widget at alpha 0.5 gives grey at 0.5.
                color.a = widget.color.a;
                widget.color = color;
            }
        }
        public static void SetAlphaEx(this UIWidget widget, float a)
        {
            if (widget != null)
            {
                widget.alpha = a;
            }
        }

        public static void SetDarkenEx(this UIWidget widget, bool darken)
        {
            if (darken)
            {
                widget.SetColorEx(ColorDarken);
            }
            else
            {
                widget.SetColorEx(ColorClear);
            }
        }

        public static void SetDarkenEx(this GUICardIcon icon, bool darken)
        {
            if (darken)
            {
                // Uses the icon's own SetColor with the same two tints.
                icon.SetColor(ColorDarken);
            }
            else
            {
                icon.SetColor(ColorClear);
            }
        }

        public static void SetDarkenEx(this GameObject obj, bool darken)
        {
            if (obj == null)
            {
                return;
            }
            // Includes inactive children, as SetButtonEnabledEx does.
            Array.ForEach(obj.GetComponentsInChildren<UISprite>(true), widget => { widget.SetDarkenEx(darken); });
        }

        public static Transform GetTransFormEx(this GameObject obj)
        {
            return obj != null ? obj.transform : null;
        }
        public static Transform GetTransFormEx(this Component obj)
        {
            return obj != null ? obj.transform : null;
        }
        public static Transform GetTransFormEx(this GameObject[] obj, int index)
        {
            // A null array, an index outside 0..Length-1, or a null element gives null instead of
            // an exception.
            return obj != null && index >= 0 && index < obj.Length && obj[index] != null ? obj[index].transform : null;
        }
        public static Transform GetTransFormEx(this Component[] obj, int index)
        {
            return obj != null && index >= 0 && index < obj.Length && obj[index] != null ? obj[index].transform : null;
        }

        private static void HandleError(string info, ErrorBehaviour behaviour)
        {
            // The four log values are cast straight to LogMan.Tag, so their numbers must match the
            // tags; Throw raises ArgumentNullException, and Ignore or any other value does
            // nothing.
            switch (behaviour)
            {
                case ErrorBehaviour.LogVerbose:
                case ErrorBehaviour.LogInfo:
                case ErrorBehaviour.LogWarn:
                case ErrorBehaviour.LogError:
                    LogMan.LogWithLevel((LogMan.Tag)behaviour, info);
                    break;
                case ErrorBehaviour.Throw:
                    throw new ArgumentNullException(info);
            }
        }

        public static T GetComponentEx<T>(this GameObject obj, ErrorBehaviour ifNotExist = ErrorBehaviour.LogError) where T : Component
        {
            if (obj == null)
            {
                // A null object is reported through ifNotExist and returns null; with Ignore the
                // caller just gets null.
                HandleError("Get Component Ex fail: obj is null", ifNotExist);
                return null;
            }
            var ret = obj.GetComponent<T>();
            if (ret == null)
            {
                HandleError(String.Format("GameObject {0} must have a {1} component on it.", obj, typeof(T).Name), ifNotExist);
            }
            return ret;
        }

        public static T[] GetComponentEx<T>(this GameObject[] objs, ErrorBehaviour ifNotExist = ErrorBehaviour.LogError) where T : Component
        {
            if (objs == null)
            {
                HandleError("Get Component Ex fail: array is null", ifNotExist);
                return null;
            }
            var ret = new T[objs.Length];
            for (int i = 0; i < objs.Length; ++i)
            {
                var obj = objs[i];
                // Each null element or missing component is reported separately and leaves a null
                // slot, so the result always has the input's length.
                ret[i] = obj.GetComponentEx<T>(ifNotExist);
            }
            return ret;
        }

        public static Component GetComponentInChildrenEx(this GameObject obj, Type comp, ErrorBehaviour ifNotExist = ErrorBehaviour.LogError, ErrorBehaviour ifMoreThanOne = ErrorBehaviour.LogWarn, bool directChildren = false)
        {
            if (obj == null)
            {
                // Unlike GetComponentEx, a null object returns null without calling HandleError.
                return null;
            }
            // Searches inactive objects as well, and the search includes obj itself.
            var ret = obj.GetComponentsInChildren(comp, true);
            if (directChildren && ret != null)
            {
                // Keeps only components whose parent is obj, which drops obj's own component and
                // anything deeper than one level.
                ret = ret.Where(com=>
                {
                    return com != null && com.transform.parent == obj.transform;
                }).ToArray();
            }
            if (ret == null || ret.Length == 0)
            {
                HandleError(String.Format("GameObject {0} must have a {1} component in its children.", obj, comp.Name), ifNotExist);
                return null;
            }
            // Several matches are reported, but the first is still returned.
            if (ret.Length > 1 && ifMoreThanOne != ErrorBehaviour.Ignore)
            {
                HandleError(String.Format("GameObject {0} have more than one {1} component in its children, which may cause UI errors.", obj, comp.Name), ifMoreThanOne);
            }
            return ret[0];
        }

        public static T GetComponentInChildrenEx<T>(this GameObject obj, ErrorBehaviour ifNotExist = ErrorBehaviour.LogError, ErrorBehaviour ifMoreThanOne = ErrorBehaviour.LogWarn, bool directChildren = false) where T : Component
        {
            // Delegates to the Type overload; the as-cast gives the typed result, and null passes
            // through.
            return obj.GetComponentInChildrenEx(typeof(T), ifNotExist, ifMoreThanOne, directChildren) as T;
        }
    }
}

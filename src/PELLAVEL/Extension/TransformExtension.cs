/*
 * Transform helpers: single-axis position setters and getters, a copy-with-parent helper, and
 * reflection-based copying of one component's settings onto another of the same type. AddComponent
 * uses that copying to add a prefilled component.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace PELLAVEL.Extension
{
    public static class TransformExtension
    {
        public static void SetPositionX(this Transform t, float newX)
        {
            // Transform.position returns a Vector3 copy, so one axis is changed by assigning a
            // whole new vector.
            t.position = new Vector3(newX, t.position.y, t.position.z);
        }
        public static void SetPositionY(this Transform t, float newY)
        {
            t.position = new Vector3(t.position.x, newY, t.position.z);
        }
        public static void SetPositionZ(this Transform t, float newZ)
        {
            t.position = new Vector3(t.position.x, t.position.y, newZ);
        }
        public static void SetLocalPositionX(this Transform t, float newX)
        {
            t.localPosition = new Vector3(newX, t.localPosition.y, t.localPosition.z);
        }
        public static void SetLocalPositionY(this Transform t, float newY)
        {
            t.localPosition = new Vector3(t.localPosition.x, newY, t.localPosition.z);
        }
        public static void SetLocalPositionZ(this Transform t, float newZ)
        {
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, newZ);
        }
        public static float GetPositionX(this Transform t)
        {
            return t.position.x;
        }
        public static float GetPositionY(this Transform t)
        {
            return t.position.y;
        }
        public static float GetPositionZ(this Transform t)
        {
            return t.position.z;
        }

        public static RectTransform rectTransform(this MonoBehaviour mb)
        {
            // Null when the transform is not a RectTransform.
            return mb.transform as RectTransform;
        }

        public static bool HasAnimation(this GameObject gobj)
        {
            return (gobj.GetComponent<Animation>() != null);
        }

        public static Transform Duplicate(this Transform t, Transform _parent = null, bool _active = true)
        {
            // Instantiate clones the whole GameObject at the source's world pose. Parenting keeps
            // that pose, and scale is then reset to the source's local scale.
            var x = UnityEngine.Object.Instantiate(t);

            // A null _parent puts the copy under the source's own parent.
            if (_parent == null)
            {
                _parent = t.parent;
            }

            x.SetParent(_parent);
            x.localScale = t.localScale;
            x.position = t.position;
            x.gameObject.SetActive(_active);
            return x;
        }

        public static T GetCopyOf<T>(this Component comp, T other) where T : Component
        {
            System.Type type = comp.GetType();
            // Only identical runtime types are copied; a subclass instance gives null.
            if (type != other.GetType()) return null; // type mis-match

            // DeclaredOnly limits copying to members declared on the exact runtime type, not
            // inherited ones.
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
            PropertyInfo[] pinfos = type.GetProperties(flags);
            
            foreach (var pinfo in pinfos)
            {
                if (pinfo.CanWrite)
                {
                    try
                    {
                        // Properties that fail to read or write are skipped one by one.
                        pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                    }
                    catch { }
                }
            }
            FieldInfo[] finfos = type.GetFields(flags);
            foreach (var finfo in finfos)
            {
                // Fields are copied without a catch, so a failure here throws out of the method.
                finfo.SetValue(comp, finfo.GetValue(other));
            }
            return comp as T;
        }

        public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
        {
            // Adds a new T and copies declared members from toAdd. When toAdd's runtime type
            // differs from T it returns null, with the new component still added.
            return go.AddComponent<T>().GetCopyOf(toAdd);
        }
    }
}

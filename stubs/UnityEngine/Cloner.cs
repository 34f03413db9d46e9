// Stands in for part of the Unity engine: Object.Instantiate, a deep copy of a GameObject hierarchy
// with its components, whose references inside the copied hierarchy point to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (ReferenceEquals(original, null) || !original.IsAlive())
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component comp) source = comp.gameObject;
            if (ReferenceEquals(source, null))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), 0);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
            List<Component[]> pairs = new List<Component[]>();
            GameObject clone = CloneObject(source, map, pairs);
            foreach (Component[] pair in pairs)
            {
                if (pair[0] is Transform src)
                {
                    Transform dst = (Transform)pair[1];
                    dst.localPosition = src.localPosition;
                    dst.localScale = src.localScale;
                    dst.eulerAngles = src.eulerAngles;
                    if (src is RectTransform rs && dst is RectTransform rd)
                    {
                        rd.sizeDelta = rs.sizeDelta;
                        rd.offsetMin = rs.offsetMin;
                        rd.offsetMax = rs.offsetMax;
                        rd.anchorMin = rs.anchorMin;
                        rd.anchorMax = rs.anchorMax;
                        rd.pivot = rs.pivot;
                    }
                    continue;
                }
                CopyFields(pair[0], pair[1], map, 0);
                if (pair[0] is Behaviour b) ((Behaviour)pair[1]).enabled = b.enabled;
            }
            clone.name = source.name + "(Clone)";
            SceneData scene = ReferenceEquals(parent, null) ? Engine.SceneForNewObject() : null;
            Engine.ChangeHierarchy(clone, () =>
            {
                if (ReferenceEquals(parent, null)) clone.ownScene = scene;
                else clone.transform.SetParent(parent, false);
            });
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<Component[]> pairs)
        {
            GameObject dst = new GameObject(src.name, null);
            dst.isPlaceholder = src.isPlaceholder;
            dst.SetActive(src.activeSelf);
            map[src] = dst;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                Component copy;
                if (c is Transform) copy = dst.transform;
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(dst);
                    dst.components.Add(copy);
                    Engine.components.Add(copy);
                }
                map[c] = copy;
                pairs.Add(new[] { c, copy });
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CloneObject(child.gameObject, map, pairs);
                cc.transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        /// <summary>Copies the fields of a script (or of an engine component's state) up to the engine's bases.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                // Every instance field of each type is copied, including private fields without
                // SerializeField. Unity's Instantiate copies only serialized fields (public ones
                // and those marked SerializeField), so in Unity other private fields keep the
                // clone's own initial values.
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    object value = f.GetValue(src);
                    object copied;
                    if (!TryCopy(value, f.FieldType, map, depth, out copied)) continue;
                    f.SetValue(dst, copied);
                }
            }
        }

        static bool IsCopiedByValue(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType;
        }

        /// <summary>What Unity's copy would hold: values, engine objects (remapped), arrays and lists of
        /// those, serializable data; false leaves the clone's own initial value (dictionaries, delegates...).</summary>
        static bool TryCopy(object value, Type declared, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (value == null) return !typeof(Events.UnityEventBase).IsAssignableFrom(declared);
            Type t = value.GetType();
            if (IsCopiedByValue(t)) return true;
            if (value is Object o)
            {
                object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            if (value is Events.UnityEventBase) return false;
            if (depth > 8) return false;
            if (value is Array array)
            {
                Type et = t.GetElementType();
                if (array.Rank != 1) return false;
                Array copy = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    if (!TryCopy(array.GetValue(i), et, map, depth + 1, out item)) return false;
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)value)
                {
                    object item;
                    if (!TryCopy(x, et, map, depth + 1, out item)) return false;
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}

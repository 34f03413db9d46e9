// Stands in for part of the Unity engine: the object registry and the messages (Awake, OnEnable,
// OnDisable, OnDestroy) sent on activation changes, AddComponent and Destroy.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static long frameCount;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();

        /// <summary>Above 0 while a scene builder runs: Awake/OnEnable wait until it returns.</summary>
        internal static int deferring;
        internal static SceneData buildingScene;

        internal static SceneData SceneForNewObject()
        {
            return buildingScene ?? SceneData.ActiveOrDefault();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent asking for invalid type " + type);
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            if (type.IsAbstract || type.IsInterface)
            {
                Debug.Error("AddComponent: cannot add abstract type " + type.Name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.FindOwn(t) == null) AddComponent(go, t);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.components.Add(c);
            components.Add(c);
            SceneStandIn.Fill(c, go);
            if (deferring == 0 && go.activeInHierarchy) Activate(c);
            return c;
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, "Awake");
                if (!c.gameObject.activeInHierarchy) return;
            }
            if (c is Behaviour b && b.enabled && !c.enableSent && !c.destroyed)
            {
                c.enableSent = true;
                Messages.Send(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (c.enableSent)
            {
                c.enableSent = false;
                Messages.Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.IsAlive() || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled)
            {
                if (!b.enableSent) { b.enableSent = true; Messages.Send(b, "OnEnable"); }
            }
            else if (b.enableSent)
            {
                b.enableSent = false;
                Messages.Send(b, "OnDisable");
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.children)
                Collect(t.gameObject, into);
        }

        /// <summary>Runs a change (SetActive, SetParent) and sends the messages of the objects whose
        /// activeInHierarchy it changed.</summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root, list);
            bool[] before = new bool[list.Count];
            for (int i = 0; i < list.Count; i++) before[i] = list[i].activeInHierarchy;
            change();
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = list[i];
                bool after = go.activeInHierarchy;
                if (before[i] == after) continue;
                if (after)
                {
                    if (deferring > 0) continue;
                    foreach (Component c in go.components.ToArray())
                    {
                        if (!go.activeInHierarchy) break;
                        Activate(c);
                    }
                }
                else
                {
                    foreach (Component c in go.components.ToArray())
                        Deactivate(c);
                }
            }
        }

        /// <summary>After a scene builder: Awake/OnEnable for the active objects, in creation order.</summary>
        internal static void ActivatePending()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    if (!c.awoken || (c is Behaviour b && b.enabled && !c.enableSent)) Activate(c);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyPending) return;
            if (obj is Transform)
            {
                Debug.Error("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            obj.destroyPending = true;
            toDestroy.Add(obj);
        }

        /// <summary>The end of a frame: destroys what Destroy marked.</summary>
        internal static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object[] now = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>
        /// A destroyed object that is neither a GameObject nor a component, such as a
        /// ScriptableObject, is only marked destroyed here. Unity also sends a ScriptableObject its
        /// OnDestroy message.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> list = new List<GameObject>();
                Collect(go, list);
                foreach (GameObject g in list)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.components.ToArray()) Deactivate(c);
                foreach (GameObject g in list)
                    foreach (Component c in g.components.ToArray())
                        Finish(c);
                foreach (GameObject g in list) g.destroyed = true;
                go.transform.DetachSilently();
            }
            else if (o is Component c)
            {
                Deactivate(c);
                Finish(c);
                if (!ReferenceEquals(c.gameObject, null)) c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Messages.Send(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
        }

        /// <summary>Live objects in loaded scenes (active ones only if asked), in creation order.</summary>
        internal static IEnumerable<Object> FindLive(Type type, bool activeOnly)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in objects.ToArray())
                    if (IsLive(go, activeOnly)) yield return go;
                yield break;
            }
            foreach (Component c in components.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c) && IsLive(c.gameObject, activeOnly))
                    yield return c;
        }

        static bool IsLive(GameObject go, bool activeOnly)
        {
            if (go.destroyed) return false;
            if (activeOnly) return go.activeInHierarchy;
            SceneData s = go.sceneData;
            return s != null && s.loaded;
        }

        /// <summary>GameObject.Find: a name, or a path "a/b" ("/a/b" from a root).</summary>
        internal static GameObject FindByPath(string path, bool activeOnly)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in objects.ToArray())
            {
                if (!IsLive(go, activeOnly) || go.name != parts[0]) continue;
                if (fromRoot && !ReferenceEquals(go.transform.parent, null)) continue;
                GameObject found = Descend(go, parts, 1, activeOnly);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Descend(GameObject go, string[] parts, int index, bool activeOnly)
        {
            if (index == parts.Length) return go;
            foreach (Transform t in go.transform.children)
            {
                GameObject c = t.gameObject;
                if (c.destroyed || c.name != parts[index] || (activeOnly && !c.activeInHierarchy)) continue;
                GameObject found = Descend(c, parts, index + 1, activeOnly);
                if (found != null) return found;
            }
            return null;
        }
    }
}

// Stands in for part of the Unity engine: what a scene file would give a component. Unity fills a
// component's serialized fields from the scene; here, when a component is added, each null
// serialized field gets a placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneStandIn
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 12;
        static int depth;
        static readonly List<object> building = new List<object>();

        sealed class Given
        {
            internal object target;
            internal FieldInfo field;
            internal GameObject made;
            internal Transform parent;
        }

        /// <summary>Placeholders (and live instances) given while a scene builder runs: the builder may set
        /// the field itself, or add the script a placeholder stands for later on.</summary>
        static readonly List<Given> given = new List<Given>();

        /// <summary>A placeholder child, made when a placeholder is asked for a child it lacks.</summary>
        internal static GameObject MakeChild(GameObject parent, string name)
        {
            GameObject go = new GameObject(name, parent.sceneData);
            go.isPlaceholder = true;
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>GetComponent on a placeholder: adds the component asked for.</summary>
        internal static Component AddFor(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return null;
            Component c = go.AddComponent(type);
            if (!ReferenceEquals(c, null)) c.byStandIn = true;
            return c;
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == Messages.engineAssembly;
        }

        /// <summary>Gives each null serialized field of a script a placeholder.</summary>
        internal static void Fill(object target, GameObject host)
        {
            Type type = target.GetType();
            if (IsEngineType(type) || depth >= MaxDepth) return;
            depth++;
            building.Add(target);
            try
            {
                for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral) continue;
                        bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                        // Fields marked HideInInspector are left alone here, though Unity still
                        // serializes them and only hides them from the Inspector.
                        if (!serialized || f.IsDefined(typeof(HideInInspector), false)) continue;
                        if (f.GetValue(target) != null) continue;
                        object value;
                        GameObject made;
                        try
                        {
                            value = Make(f.FieldType, f.Name, host, out made);
                        }
                        catch (Exception e)
                        {
                            Messages.LogException(e, target, "placeholder for " + f.Name);
                            continue;
                        }
                        if (value == null) continue;
                        f.SetValue(target, value);
                        if (Engine.deferring > 0 && (!ReferenceEquals(made, null) || value is Component))
                            given.Add(new Given { target = target, field = f, made = made, parent = ReferenceEquals(made, null) ? null : made.transform.parent });
                    }
                }
            }
            finally
            {
                building.Remove(target);
                depth--;
            }
        }

        static object Make(Type type, string name, GameObject host, out GameObject made)
        {
            made = null;
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            // A GameObject, Component or asset field with nothing assigned gets a new placeholder
            // here, where Unity leaves such a reference null. Strings, arrays, lists and
            // Serializable classes get empty values, as Unity also gives them.
            if (type == typeof(GameObject)) return made = NewObject(name, host, prefab);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (typeof(Transform).IsAssignableFrom(type)) return (made = NewObject(name, host, prefab)).transform;
                // Unlike Unity, a script field whose name lacks "prefab" first gets a script of
                // its type that is still being filled. Failing that, it gets a live one, active
                // ones first.
                if (!prefab && !IsEngineType(type))
                {
                    foreach (object b in building)
                        if (type.IsInstanceOfType(b)) return b;
                    Component live = null;
                    foreach (Object o in Engine.FindLive(type, true)) { live = (Component)o; break; }
                    if (live == null)
                        foreach (Object o in Engine.FindLive(type, false)) { live = (Component)o; break; }
                    if (live != null) return live;
                }
                if (type.IsAbstract || type.IsInterface) return null;
                made = NewObject(name, host, prefab);
                Component stub = made.AddComponent(type);
                if (!ReferenceEquals(stub, null)) stub.byStandIn = true;
                return stub;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                Fill(so, host);
                return so;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract) return Activator.CreateInstance(type);
            if (type == typeof(AnimationCurve)) return new AnimationCurve();
            if (type.IsClass && !type.IsAbstract && !IsEngineType(type) && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
            {
                object data = Activator.CreateInstance(type);
                Fill(data, host);
                return data;
            }
            return null;
        }

        /// <summary>A placeholder object: a child of the host, or, for a prefab, an asset outside every scene.</summary>
        static GameObject NewObject(string name, GameObject host, bool prefab)
        {
            GameObject go;
            if (prefab || ReferenceEquals(host, null))
            {
                go = new GameObject(name, null);
                go.isPlaceholder = true;
            }
            else go = MakeChild(host, name);
            return go;
        }

        /// <summary>After a scene builder: a script field given a placeholder script gets the real one if the
        /// builder added it later; then the placeholders whose field now holds something else (and that
        /// stayed where they were made) are dropped.</summary>
        internal static void ResolveAfterBuild()
        {
            Given[] all = given.ToArray();
            given.Clear();
            Dictionary<Component, Component> real = new Dictionary<Component, Component>();
            foreach (Given g in all)
            {
                Component stub = g.field.GetValue(g.target) as Component;
                if (ReferenceEquals(g.made, null) || ReferenceEquals(stub, null) || !ReferenceEquals(stub.gameObject, g.made)
                    || IsEngineType(g.field.FieldType)) continue;
                foreach (bool activeOnly in new[] { true, false })
                {
                    foreach (Object o in Engine.FindLive(g.field.FieldType, activeOnly))
                    {
                        Component c = (Component)o;
                        if (c == stub || c.byStandIn) continue;
                        real[stub] = c;
                        break;
                    }
                    if (real.ContainsKey(stub)) break;
                }
            }
            foreach (Given g in all)
            {
                Component c = g.field.GetValue(g.target) as Component;
                Component r;
                if (!ReferenceEquals(c, null) && real.TryGetValue(c, out r)) g.field.SetValue(g.target, r);
            }
            foreach (Given g in all)
            {
                if (ReferenceEquals(g.made, null)) continue;
                object value = g.field.GetValue(g.target);
                GameObject now = value as GameObject;
                if (ReferenceEquals(now, null) && value is Component c) now = c.gameObject;
                if (ReferenceEquals(now, g.made) || g.made.destroyed || !ReferenceEquals(g.made.transform.parent, g.parent)) continue;
                Engine.DestroyNow(g.made);
            }
        }
    }
}

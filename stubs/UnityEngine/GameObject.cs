// Stands in for part of the Unity engine: UnityEngine.GameObject (activation, components, Find).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData ownScene;     // the scene of a root object (null: an asset, like a prefab)
        bool active = true;
        readonly RectTransform rect;

        /// <summary>
        /// Marks a stand-in for something a scene would hold: GetComponent adds what is asked for and
        /// GetChild/Find make the children asked for. Children of a placeholder are placeholders too.
        /// </summary>
        public bool isPlaceholder { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Engine.SceneForNewObject()) { }

        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            ownScene = scene;
            Engine.Register(this);
            // Every object starts with a RectTransform here, while Unity gives a new GameObject a
            // plain Transform.
            rect = new RectTransform();
            rect.Attach(this);
            components.Add(rect);
        }

        internal override bool IsAlive()
        {
            return !destroyed;
        }

        public Transform transform { get { return rect; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        /// <summary>The scene of the root (null for an asset kept outside every scene).</summary>
        internal SceneData sceneData
        {
            get
            {
                Transform p = rect.parent;
                return ReferenceEquals(p, null) ? ownScene : p.gameObject.sceneData;
            }
        }

        public Scene scene { get { return new Scene(sceneData); } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                Transform p = rect.parent;
                if (ReferenceEquals(p, null)) return ownScene != null && ownScene.loaded;
                return p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            Engine.ChangeHierarchy(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component c = FindOwn(type);
            // On a placeholder a missing component is created and added, whereas Unity's
            // GetComponent just gives null.
            if (c == null && isPlaceholder) c = SceneStandIn.AddFor(this, type);
            return c;
        }

        internal Component FindOwn(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            // Falls back to inactive children when no active one matches; Unity's parameterless
            // GetComponentInChildren only finds components on active objects.
            Component c = FindInChildren(typeof(T), true) ?? FindInChildren(typeof(T), false);
            if (c == null && isPlaceholder) c = SceneStandIn.AddFor(this, typeof(T));
            return (T)(object)c;
        }

        internal Component FindInChildren(Type type, bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) return null;
            Component c = FindOwn(type);
            if (c != null) return c;
            foreach (Transform child in rect.children)
            {
                c = child.gameObject.FindInChildren(type, activeOnly);
                if (c != null) return c;
            }
            return null;
        }

        internal void CollectInChildren(Type type, bool includeInactive, System.Collections.IList into)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) into.Add(c);
            foreach (Transform child in rect.children)
                child.gameObject.CollectInChildren(type, includeInactive, into);
        }

        public T GetComponentInParent<T>()
        {
            // Activity is not checked here, whereas Unity's parameterless GetComponentInParent
            // only returns components on active objects.
            for (Transform t = rect; !ReferenceEquals(t, null); t = t.parent)
            {
                Component c = t.gameObject.FindOwn(typeof(T));
                if (c != null) return (T)(object)c;
            }
            if (isPlaceholder) return (T)(object)SceneStandIn.AddFor(this, typeof(T));
            return default(T);
        }

        /// <summary>Finds an active object by name, or by a path "a/b" ("/a/b": from a root).</summary>
        public static GameObject Find(string name)
        {
            return Engine.FindByPath(name, true);
        }
    }
}

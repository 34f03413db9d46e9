// Stands in for part of the Unity engine: Transform and RectTransform (the hierarchy, and positions,
// scale and angles as plain values: no matrices, no rotation of children).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            // The parent's position is added to localPosition without the parent's rotation or
            // scale, unlike Unity, which applies the parent's full transform.
            get { return ReferenceEquals(parentT, null) ? localPosition : parentT.position + localPosition; }
            set { localPosition = ReferenceEquals(parentT, null) ? value : value - parentT.position; }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (Transform t = p; !ReferenceEquals(t, null); t = t.parentT)
                if (t == this) throw new UnityException("Cannot make " + name + " a child of itself or its descendant");
            Vector3 world = position;
            Engine.ChangeHierarchy(gameObject, () =>
            {
                GameObject go = gameObject;
                if (ReferenceEquals(p, null)) go.ownScene = go.sceneData;
                if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
                parentT = p;
                if (!ReferenceEquals(p, null))
                {
                    p.children.Add(this);
                    go.ownScene = p.gameObject.sceneData;
                }
                if (worldPositionStays) position = world;
            });
        }

        /// <summary>Detaches from the parent without any message (used when destroying).</summary>
        internal void DetachSilently()
        {
            if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
            parentT = null;
        }

        public Transform GetChild(int index)
        {
            if (index < 0) throw new UnityException("Transform child out of bounds");
            if (index >= children.Count)
            {
                // On a placeholder object, an index past the end creates the missing children
                // instead of throwing as Unity does.
                if (!gameObject.isPlaceholder) throw new UnityException("Transform child out of bounds");
                while (children.Count <= index)
                    SceneStandIn.MakeChild(gameObject, children.Count.ToString());
            }
            return children[index];
        }

        public void SetAsFirstSibling()
        {
            if (ReferenceEquals(parentT, null)) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            if (ReferenceEquals(parentT, null)) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        /// <summary>Finds a child (active or not) by name or by a path "a/b".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.gameObject.destroyed && c.name == part) { next = c; break; }
                if (next == null)
                {
                    // Under a placeholder, a missing part of the path is created rather than
                    // giving null as Unity does.
                    if (!t.gameObject.isPlaceholder) return null;
                    next = SceneStandIn.MakeChild(t.gameObject, part).transform;
                }
                t = next;
            }
            return t;
        }

        public void Translate(Vector3 translation)
        {
            // The move is not turned by the object's own rotation, unlike Unity, which moves along
            // local axes in Space.Self.
            localPosition += translation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else localPosition += translation;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // The position ignores anchors and pivot, unlike Unity, where anchoredPosition is
            // measured from the anchor reference point.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}

// Stands in for part of the Unity engine: Component and Behaviour (the enabled flag).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started, enableSent;
        internal bool byStandIn;     // made by the scene stand-in, not by the start

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        internal override bool IsAlive()
        {
            return !destroyed && !ReferenceEquals(owner, null) && !owner.destroyed;
        }

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return ReferenceEquals(owner, null) ? null : owner.transform; } }

        public override string name
        {
            get { return ReferenceEquals(owner, null) ? base.name : owner.name; }
            set { if (ReferenceEquals(owner, null)) base.name = value; else owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            owner.CollectInChildren(typeof(T), false, list);
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }
}

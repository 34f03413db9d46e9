// Stands in for part of the Unity engine: UnityEngine.Object, the base of every engine object
// (names, Unity's "fake null" once destroyed, Destroy, Instantiate, FindObject(s)OfType).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static long nextId;
        internal readonly long instanceId = ++nextId;
        internal bool destroyed;
        internal bool destroyPending;
        string objName;

        public virtual string name
        {
            // Reading the name of a destroyed object gives its stored name here, while Unity
            // throws a MissingReferenceException.
            get { return objName; }
            set { objName = value; }
        }

        /// <summary>Alive: not destroyed, and a component only while it sits on a GameObject.</summary>
        internal virtual bool IsAlive()
        {
            return !destroyed;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || !o.IsAlive();
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return instanceId.GetHashCode();
        }

        public override string ToString()
        {
            return (name ?? "") + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindLive(typeof(T), true))
                return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindLive(typeof(T), true))
                list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>(Engine.FindLive(type, true));
            Array array = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++)
                array.SetValue(list[i], i);
            return (Object[])array;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}

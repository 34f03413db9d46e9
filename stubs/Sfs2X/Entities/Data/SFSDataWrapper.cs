// Stand-in for the Sfs2X client library's typed value holder (Sfs2X.Entities.Data.SFSDataWrapper):
// a value together with its type code, so that an Int put in stays an Int on the wire.
using System;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// A typed value. Type is one of the wire codes: "b" bool, "i" int, "l" long, "f" float,
    /// "d" double, "s" text, "o" SFSObject, "a" SFSArray.
    /// </summary>
    public class SFSDataWrapper
    {
        public const string BOOL = "b", INT = "i", LONG = "l", FLOAT = "f", DOUBLE = "d", TEXT = "s", OBJECT = "o", ARRAY = "a";

        public string Type { get; private set; }
        public object Data { get; private set; }

        public SFSDataWrapper(string type, object data)
        {
            Type = type;
            Data = data;
        }

        // The number getters convert between number types; a float or double read as an int or
        // long is truncated. Any other type throws, as a wrongly typed read does in the library.
        internal static int ToInt(SFSDataWrapper w, object where)
        {
            object v = Value(w, where);
            if (v is int i) return i;
            if (v is long l) return (int)l;
            if (v is float f) return (int)f;
            if (v is double d) return (int)d;
            throw new InvalidCastException("Not a number: " + where);
        }

        internal static long ToLong(SFSDataWrapper w, object where)
        {
            object v = Value(w, where);
            if (v is int i) return i;
            if (v is long l) return l;
            if (v is float f) return (long)f;
            if (v is double d) return (long)d;
            throw new InvalidCastException("Not a number: " + where);
        }

        internal static double ToDouble(SFSDataWrapper w, object where)
        {
            object v = Value(w, where);
            if (v is int i) return i;
            if (v is long l) return l;
            if (v is float f) return f;
            if (v is double d) return d;
            throw new InvalidCastException("Not a number: " + where);
        }

        internal static bool ToBool(SFSDataWrapper w, object where)
        {
            object v = Value(w, where);
            if (v is bool b) return b;
            throw new InvalidCastException("Not a bool: " + where);
        }

        // Reference getters give null for a missing element and throw for another type.
        internal static T ToRef<T>(SFSDataWrapper w, object where) where T : class
        {
            if (w == null || w.Data == null) return null;
            T t = w.Data as T;
            if (t == null) throw new InvalidCastException("Wrong type for " + where + ": " + w.Type);
            return t;
        }

        private static object Value(SFSDataWrapper w, object where)
        {
            if (w == null || w.Data == null) throw new KeyNotFoundException("No value for " + where);
            return w.Data;
        }
    }
}

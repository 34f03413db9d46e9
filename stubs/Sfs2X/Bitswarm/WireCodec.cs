// Stand-in for the Sfs2X client library's transport layer (Sfs2X.Bitswarm): the stand-in's own
// wire codec, shared by the SmartFox client stand-in and the game server stand-in. The wire
// format is described at the top of SmartFox.cs.
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Sfs2X.Entities.Data;

namespace Sfs2X.Bitswarm
{
    /// <summary>
    /// Typed SFSObject &lt;-&gt; JSON: an object is a JSON object whose values are [typeCode, value]
    /// pairs, an array a JSON array of such pairs.
    /// </summary>
    public static class WireCodec
    {
        public static JsonObject ToJson(ISFSObject obj)
        {
            JsonObject o = new JsonObject();
            foreach (string key in obj.GetKeys())
                o[key] = Pair(obj.GetData(key));
            return o;
        }

        public static JsonArray ToJson(ISFSArray arr)
        {
            JsonArray a = new JsonArray();
            for (int i = 0; i < arr.Size(); i++)
                a.Add(Pair(arr.GetWrappedElementAt(i)));
            return a;
        }

        public static SFSObject ToSFSObject(JsonObject o)
        {
            SFSObject obj = new SFSObject();
            if (o == null) return obj;
            foreach (var kv in o)
                obj.Put(kv.Key, Unpair(kv.Value));
            return obj;
        }

        public static SFSArray ToSFSArray(JsonArray a)
        {
            SFSArray arr = new SFSArray();
            if (a == null) return arr;
            foreach (JsonNode n in a)
                arr.Add(Unpair(n));
            return arr;
        }

        /// <summary>Parses one wire line; null if it is not a JSON object.</summary>
        public static JsonObject ParseLine(string line)
        {
            try
            {
                return JsonNode.Parse(line) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>A string member of a message, or null.</summary>
        public static string Str(JsonObject msg, string key)
        {
            JsonNode n = msg[key];
            if (n == null) return null;
            return n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
        }

        /// <summary>An integer member of a message, or the default.</summary>
        public static long Num(JsonObject msg, string key, long def)
        {
            JsonNode n = msg[key];
            if (n == null || n.GetValueKind() != JsonValueKind.Number) return def;
            return (long)n.GetValue<double>();
        }

        private static JsonArray Pair(SFSDataWrapper w)
        {
            JsonNode v;
            switch (w.Type)
            {
                case SFSDataWrapper.BOOL: v = JsonValue.Create((bool)w.Data); break;
                case SFSDataWrapper.INT: v = JsonValue.Create((int)w.Data); break;
                case SFSDataWrapper.LONG: v = JsonValue.Create((long)w.Data); break;
                // Written through the float's shortest text, so 0.1f goes out as 0.1.
                case SFSDataWrapper.FLOAT: v = JsonValue.Create(double.Parse(((float)w.Data).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); break;
                case SFSDataWrapper.DOUBLE: v = JsonValue.Create((double)w.Data); break;
                case SFSDataWrapper.TEXT: v = w.Data == null ? null : JsonValue.Create((string)w.Data); break;
                case SFSDataWrapper.OBJECT: v = w.Data == null ? null : ToJson((ISFSObject)w.Data); break;
                case SFSDataWrapper.ARRAY: v = w.Data == null ? null : ToJson((ISFSArray)w.Data); break;
                default: throw new ArgumentException("Unknown type code " + w.Type);
            }
            return new JsonArray(JsonValue.Create(w.Type), v);
        }

        private static SFSDataWrapper Unpair(JsonNode n)
        {
            JsonArray p = n as JsonArray;
            if (p == null || p.Count != 2) throw new FormatException("Not a [type, value] pair: " + (n == null ? "null" : n.ToJsonString()));
            string type = p[0].GetValue<string>();
            JsonNode v = p[1];
            switch (type)
            {
                case SFSDataWrapper.BOOL: return new SFSDataWrapper(type, v.GetValue<bool>());
                case SFSDataWrapper.INT: return new SFSDataWrapper(type, (int)v.GetValue<double>());
                case SFSDataWrapper.LONG: return new SFSDataWrapper(type, v.GetValue<long>());
                case SFSDataWrapper.FLOAT: return new SFSDataWrapper(type, (float)v.GetValue<double>());
                case SFSDataWrapper.DOUBLE: return new SFSDataWrapper(type, v.GetValue<double>());
                case SFSDataWrapper.TEXT: return new SFSDataWrapper(type, v == null ? null : v.GetValue<string>());
                case SFSDataWrapper.OBJECT: return new SFSDataWrapper(type, v == null ? null : ToSFSObject(v.AsObject()));
                case SFSDataWrapper.ARRAY: return new SFSDataWrapper(type, v == null ? null : ToSFSArray(v.AsArray()));
                default: throw new FormatException("Unknown type code " + type);
            }
        }
    }
}

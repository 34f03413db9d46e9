// Stand-in for SFSLitJson, the copy of LitJson that ships inside the Sfs2X client library: it hands
// on to the LitJson NuGet package. JsonData wraps LitJson.JsonData and keeps its strict casts: a
// JSON real read with (int) throws, and so does an integer read with (double).
namespace SFSLitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return JsonData.Wrap(LitJson.JsonMapper.ToObject(json));
        }

        public static T ToObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }

        public static string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }
    }

    public class JsonData
    {
        private readonly LitJson.JsonData inner;

        public JsonData(LitJson.JsonData inner)
        {
            this.inner = inner;
        }

        internal static JsonData Wrap(LitJson.JsonData d)
        {
            return d == null ? null : new JsonData(d);
        }

        public LitJson.JsonData Inner { get { return inner; } }

        public JsonData this[int index] { get { return Wrap(inner[index]); } }
        public JsonData this[string key] { get { return Wrap(inner[key]); } }
        public int Count { get { return inner.Count; } }
        public bool IsArray { get { return inner.IsArray; } }
        public bool IsObject { get { return inner.IsObject; } }
        public bool IsInt { get { return inner.IsInt; } }
        public bool IsLong { get { return inner.IsLong; } }

        public static explicit operator int(JsonData d) { return (int)d.inner; }
        public static explicit operator long(JsonData d) { return (long)d.inner; }
        public static explicit operator double(JsonData d) { return (double)d.inner; }
        public static explicit operator bool(JsonData d) { return (bool)d.inner; }
        public static explicit operator string(JsonData d) { return d == null ? null : (string)d.inner; }

        public static implicit operator JsonData(string s)
        {
            return new JsonData(new LitJson.JsonData(s));
        }

        public string ToJson()
        {
            return inner.ToJson();
        }

        /// <summary>The JSON text of an object or array; the plain value otherwise.</summary>
        public override string ToString()
        {
            return inner.IsObject || inner.IsArray ? inner.ToJson() : inner.ToString();
        }
    }
}

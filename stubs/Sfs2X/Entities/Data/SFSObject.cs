// Stand-in for the Sfs2X client library's SFSObject (Sfs2X.Entities.Data): a map of typed values,
// keys kept in the order they were put.
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();
        private readonly List<string> order = new List<string>();

        public static SFSObject NewInstance()
        {
            return new SFSObject();
        }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public string[] GetKeys() { return order.ToArray(); }
        public int Size() { return order.Count; }

        public void RemoveElement(string key)
        {
            if (data.Remove(key)) order.Remove(key);
        }

        public SFSDataWrapper GetData(string key)
        {
            SFSDataWrapper w;
            return data.TryGetValue(key, out w) ? w : null;
        }

        public void Put(string key, SFSDataWrapper val)
        {
            if (!data.ContainsKey(key)) order.Add(key);
            data[key] = val;
        }

        public void PutBool(string key, bool val) { Put(key, new SFSDataWrapper(SFSDataWrapper.BOOL, val)); }
        public void PutInt(string key, int val) { Put(key, new SFSDataWrapper(SFSDataWrapper.INT, val)); }
        public void PutLong(string key, long val) { Put(key, new SFSDataWrapper(SFSDataWrapper.LONG, val)); }
        public void PutFloat(string key, float val) { Put(key, new SFSDataWrapper(SFSDataWrapper.FLOAT, val)); }
        public void PutDouble(string key, double val) { Put(key, new SFSDataWrapper(SFSDataWrapper.DOUBLE, val)); }
        public void PutText(string key, string val) { Put(key, new SFSDataWrapper(SFSDataWrapper.TEXT, val)); }
        /// <summary>
        /// Stores the string under the text code "s", the same as PutText; the library keeps a
        /// separate UTF string type for it.
        /// </summary>
        public void PutUtfString(string key, string val) { Put(key, new SFSDataWrapper(SFSDataWrapper.TEXT, val)); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, new SFSDataWrapper(SFSDataWrapper.OBJECT, val)); }
        // The array is kept by reference: elements added after the put are sent too.
        public void PutSFSArray(string key, ISFSArray val) { Put(key, new SFSDataWrapper(SFSDataWrapper.ARRAY, val)); }

        public bool GetBool(string key) { return SFSDataWrapper.ToBool(GetData(key), key); }
        public int GetInt(string key) { return SFSDataWrapper.ToInt(GetData(key), key); }
        public long GetLong(string key) { return SFSDataWrapper.ToLong(GetData(key), key); }
        public float GetFloat(string key) { return (float)SFSDataWrapper.ToDouble(GetData(key), key); }
        public double GetDouble(string key) { return SFSDataWrapper.ToDouble(GetData(key), key); }
        public string GetText(string key) { return SFSDataWrapper.ToRef<string>(GetData(key), key); }
        public string GetUtfString(string key) { return SFSDataWrapper.ToRef<string>(GetData(key), key); }
        public ISFSObject GetSFSObject(string key) { return SFSDataWrapper.ToRef<ISFSObject>(GetData(key), key); }
        public ISFSArray GetSFSArray(string key) { return SFSDataWrapper.ToRef<ISFSArray>(GetData(key), key); }

        /// <summary>The typed wire JSON, for logs.</summary>
        public string GetDump()
        {
            return Sfs2X.Bitswarm.WireCodec.ToJson(this).ToJsonString();
        }

        public override string ToString()
        {
            return GetDump();
        }
    }
}

// Stand-in for the Sfs2X client library's SFSArray (Sfs2X.Entities.Data): a list of typed values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> items = new List<SFSDataWrapper>();

        public static SFSArray NewInstance()
        {
            return new SFSArray();
        }

        public int Size() { return items.Count; }
        public int Count { get { return items.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return items; } }

        public SFSDataWrapper GetWrappedElementAt(int index) { return items[index]; }
        public object GetElementAt(int index) { return items[index].Data; }
        public void Add(SFSDataWrapper val) { items.Add(val); }

        public void AddBool(bool val) { Add(new SFSDataWrapper(SFSDataWrapper.BOOL, val)); }
        public void AddInt(int val) { Add(new SFSDataWrapper(SFSDataWrapper.INT, val)); }
        public void AddLong(long val) { Add(new SFSDataWrapper(SFSDataWrapper.LONG, val)); }
        public void AddFloat(float val) { Add(new SFSDataWrapper(SFSDataWrapper.FLOAT, val)); }
        public void AddDouble(double val) { Add(new SFSDataWrapper(SFSDataWrapper.DOUBLE, val)); }
        public void AddText(string val) { Add(new SFSDataWrapper(SFSDataWrapper.TEXT, val)); }
        /// <summary>
        /// Stores the string under the text code "s", so it reads back and goes on the wire as
        /// text; the library keeps a separate UTF string type for it.
        /// </summary>
        public void AddUtfString(string val) { Add(new SFSDataWrapper(SFSDataWrapper.TEXT, val)); }
        public void AddSFSObject(ISFSObject val) { Add(new SFSDataWrapper(SFSDataWrapper.OBJECT, val)); }
        public void AddSFSArray(ISFSArray val) { Add(new SFSDataWrapper(SFSDataWrapper.ARRAY, val)); }

        public bool GetBool(int index) { return SFSDataWrapper.ToBool(items[index], index); }
        public int GetInt(int index) { return SFSDataWrapper.ToInt(items[index], index); }
        public long GetLong(int index) { return SFSDataWrapper.ToLong(items[index], index); }
        public float GetFloat(int index) { return (float)SFSDataWrapper.ToDouble(items[index], index); }
        public double GetDouble(int index) { return SFSDataWrapper.ToDouble(items[index], index); }
        public string GetText(int index) { return SFSDataWrapper.ToRef<string>(items[index], index); }
        public string GetUtfString(int index) { return SFSDataWrapper.ToRef<string>(items[index], index); }
        public ISFSObject GetSFSObject(int index) { return SFSDataWrapper.ToRef<ISFSObject>(items[index], index); }
        public ISFSArray GetSFSArray(int index) { return SFSDataWrapper.ToRef<ISFSArray>(items[index], index); }

        public void CopyTo(Array array, int index)
        {
            foreach (SFSDataWrapper w in items) array.SetValue(w.Data, index++);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (SFSDataWrapper w in items) yield return w.Data;
        }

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

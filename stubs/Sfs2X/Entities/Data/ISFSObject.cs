// Stand-in for the Sfs2X client library's ISFSObject (Sfs2X.Entities.Data): a map of typed values.
namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Has no byte, short, null, typed-array or dump members, all of which the library's ISFSObject
    /// has.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        string[] GetKeys();
        int Size();
        void RemoveElement(string key);
        SFSDataWrapper GetData(string key);
        void Put(string key, SFSDataWrapper val);

        void PutBool(string key, bool val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutFloat(string key, float val);
        void PutDouble(string key, double val);
        void PutText(string key, string val);
        void PutUtfString(string key, string val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);

        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        double GetDouble(string key);
        string GetText(string key);
        string GetUtfString(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
    }
}

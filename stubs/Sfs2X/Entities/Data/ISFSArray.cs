// Stand-in for the Sfs2X client library's ISFSArray (Sfs2X.Entities.Data): a list of typed values.
// Enumerating it yields the element values themselves (SFSObject instances for objects).
using System.Collections;

namespace Sfs2X.Entities.Data
{
    public interface ISFSArray : ICollection, IEnumerable
    {
        int Size();
        SFSDataWrapper GetWrappedElementAt(int index);
        object GetElementAt(int index);
        void Add(SFSDataWrapper val);

        void AddBool(bool val);
        void AddInt(int val);
        void AddLong(long val);
        void AddFloat(float val);
        void AddDouble(double val);
        void AddText(string val);
        void AddUtfString(string val);
        void AddSFSObject(ISFSObject val);
        void AddSFSArray(ISFSArray val);

        bool GetBool(int index);
        int GetInt(int index);
        long GetLong(int index);
        float GetFloat(int index);
        double GetDouble(int index);
        string GetText(int index);
        string GetUtfString(int index);
        ISFSObject GetSFSObject(int index);
        ISFSArray GetSFSArray(int index);
    }
}

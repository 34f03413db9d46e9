// Stand-in for the Sfs2X client library's ConfigData (Sfs2X.Util): where to connect.
namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host = "127.0.0.1";
        public int Port = 9933;
        public string Zone = string.Empty;
    }
}

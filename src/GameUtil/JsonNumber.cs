using SFSLitJson;

namespace GameUtil
{
    /// <summary>
    /// Reads a JSON number as a double. LitJson keeps a whole number as an int or a long, and its
    /// double cast takes only a real, so 100 and 100.0 both need this.
    /// </summary>
    public static class JsonNumber
    {
        public static double ToDouble(JsonData d)
        {
            if (d.IsInt) return (int)d;
            if (d.IsLong) return (long)d;
            return (double)d;
        }
    }
}

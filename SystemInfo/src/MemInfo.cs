/*
 * A shared instance whose private GetInfo returns an empty string without querying anything.
 */
namespace SystemInfo
{
    public class MemInfo
    {
        private static MemInfo _instance = new MemInfo();

        private MemInfo()
        { }


        public static MemInfo GetInstrance()
        {
            return _instance;
        }

        private string GetInfo()
        {
            return "";
        }

    }
}

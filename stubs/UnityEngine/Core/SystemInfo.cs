// Stand-in for Unity's SystemInfo (engine not rebuilt).
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
    }
}

// Stand-in for Unity's Debug (engine not rebuilt): one line a message on Console.Out.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.Out.WriteLine("LOG: " + message); }
        public static void LogWarning(object message) { System.Console.Out.WriteLine("WARNING: " + message); }
        public static void LogError(object message) { System.Console.Out.WriteLine("ERROR: " + message); }
    }
}

// Stand-in for Unity's Application (engine not rebuilt): a Linux player with no advertising id.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback) { return false; }
    }
}

// Stand-in for Unity's DownloadHandlerScript (engine not rebuilt): the response streams through the given buffer into the overrides.
namespace UnityEngine.Networking
{
    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript(byte[] preallocatedBuffer) { buffer = preallocatedBuffer; }
    }
}

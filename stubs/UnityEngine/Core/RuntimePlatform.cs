// Stand-in for Unity's RuntimePlatform (engine not rebuilt).
namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13 }
}

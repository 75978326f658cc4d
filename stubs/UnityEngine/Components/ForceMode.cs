// Stand-in for Unity's ForceMode (engine not rebuilt).
namespace UnityEngine
{
    public enum ForceMode { Impulse = 1 }
}

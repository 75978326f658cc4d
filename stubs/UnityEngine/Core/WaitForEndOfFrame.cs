// Stand-in for Unity's WaitForEndOfFrame (engine not rebuilt).
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}

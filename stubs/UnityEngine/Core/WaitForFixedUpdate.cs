// Stand-in for Unity's WaitForFixedUpdate (engine not rebuilt).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}

// Stand-in for Unity's QueryTriggerInteraction (engine not rebuilt).
namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
}

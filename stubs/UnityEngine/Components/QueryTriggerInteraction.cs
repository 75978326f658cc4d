// Stand-in for Unity's QueryTriggerInteraction (engine not rebuilt).
namespace UnityEngine
{
    public enum QueryTriggerInteraction { Ignore = 1 }
}

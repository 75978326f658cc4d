// Stand-in for Unity's SerializeField attribute (engine not rebuilt).
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute { }
}

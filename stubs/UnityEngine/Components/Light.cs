// Stand-in for Unity's Light (engine not rebuilt).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}

// Stand-in for Unity's Collision (engine not rebuilt): the other body's object.
namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }
}

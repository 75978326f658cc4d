// Stand-in for Unity's AudioClip (engine not rebuilt): a blank placeholder with a name and a length (the host creates them).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }
}

// Stand-in for Unity's ParticleSystem (engine not rebuilt): only whether it plays; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren) { Set(true); }
        public void Stop(bool withChildren = true) { Set(false); }
        public void Clear() { }

        // Callers always include the children.
        void Set(bool playing)
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = playing;
        }
    }
}

// Stand-in for Unity's ParticleSystem (engine not rebuilt): only whether it plays; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { Set(withChildren, true); }
        public void Stop(bool withChildren = true) { Set(withChildren, false); }
        public void Clear() { }

        void Set(bool withChildren, bool playing)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) ps.isPlaying = playing;
        }
    }
}

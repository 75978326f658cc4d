// Stand-in for Unity's AudioSource (engine not rebuilt): Play (or enabling, with playOnAwake) makes isPlaying true for the clip's length over pitch.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public static event System.Action<AudioSource> Played;

        public AudioClip clip;
        public bool playOnAwake = true;
        public float volume;
        public float pitch = 1f;
        public float spatialBlend;
        public float minDistance;
        public float maxDistance = 500f;
        float endTime = float.NegativeInfinity;

        public bool isPlaying { get { return Time.time < endTime; } }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            endTime = Time.time + clip.length / System.Math.Abs(pitch);
            if (Played != null) Played(this);
        }

        void OnEnable() { if (playOnAwake) Play(); }

        void OnDisable() { endTime = float.NegativeInfinity; }
    }
}

// Stand-in for Unity's CanvasRenderer (engine not rebuilt): the alpha a Graphic's CrossFadeAlpha fades over time.
using System;

namespace UnityEngine
{
    [Serializable]
    public class CanvasRenderer
    {
        float from = 1f, to = 1f, start, duration;

        public float GetAlpha()
        {
            float k = duration > 0f ? Math.Min(1f, (Time.time - start) / duration) : 1f;
            return from + (to - from) * k;
        }

        internal void Fade(float alpha, float duration)
        {
            from = GetAlpha();
            to = alpha;
            start = Time.time;
            this.duration = duration;
        }
    }
}

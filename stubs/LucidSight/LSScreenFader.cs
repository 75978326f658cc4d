// Stand-in for Lucid Sight's LSScreenFader camera fader (outside package, written from its callers in src/).
using UnityEngine;

public class LSScreenFader : MonoBehaviour
{
    public float fadeTime = 1f;
    // Current cover of the screen: 0 clear, 1 black.
    public float alpha;

    private float m_Target;

    public float FadeOutScreen()
    {
        return Fade(0f, 1f);
    }

    public float FadeInScreen()
    {
        return Fade(1f, 0f);
    }

    private float Fade(float from, float to)
    {
        alpha = from;
        m_Target = to;
        return fadeTime;
    }

    void Update()
    {
        float step = fadeTime > 0f ? Time.deltaTime / fadeTime : 1f;
        alpha = alpha < m_Target ? System.Math.Min(alpha + step, m_Target) : System.Math.Max(alpha - step, m_Target);
    }
}

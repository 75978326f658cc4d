// Stand-in for Lucid Sight's LSScreenFader camera fader (outside package, written from its callers in src/).
using UnityEngine;

public class LSScreenFader : MonoBehaviour
{
    public float fadeTime = 1f;

    public float FadeOutScreen()
    {
        return fadeTime;
    }

    public float FadeInScreen()
    {
        return fadeTime;
    }
}

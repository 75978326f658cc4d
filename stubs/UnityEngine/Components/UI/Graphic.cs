// Stand-in for Unity's UI Graphic (engine not rebuilt): colour; CrossFadeAlpha is taken and shows nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }
}

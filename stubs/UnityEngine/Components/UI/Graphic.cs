// Stand-in for Unity's UI Graphic (engine not rebuilt): colour and a cross-faded alpha.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.Fade(alpha, duration);
        }
    }
}

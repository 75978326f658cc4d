// Stand-in for Unity's CanvasGroup (engine not rebuilt).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

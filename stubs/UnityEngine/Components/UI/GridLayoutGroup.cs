// Stand-in for Unity's GridLayoutGroup (engine not rebuilt): holds its layout values, lays nothing out.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }
}

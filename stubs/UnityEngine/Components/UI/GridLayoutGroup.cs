// Stand-in for Unity's GridLayoutGroup (engine not rebuilt): holds its layout values, lays nothing out.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
    }
}

// Stand-in for Unity's UI Image (engine not rebuilt): holds its sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

// Stand-in for Unity's Sprite (engine not rebuilt): a blank placeholder.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

// Stand-in for Unity's Texture (engine not rebuilt): a blank placeholder.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}

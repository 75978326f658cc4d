// Stand-in for Unity's SkinnedMeshRenderer (engine not rebuilt).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}

// Stand-in for Unity's Scene (engine not rebuilt).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }
}

// Stand-in for Unity 5's VRSettings (engine not rebuilt).
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static float renderScale { set { } }
    }
}

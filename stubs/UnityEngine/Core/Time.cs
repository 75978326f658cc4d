// Stand-in for Unity's Time (engine not rebuilt): advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}

// Stand-in for Unity's AsyncOperation (engine not rebuilt): scene loads; subclassed by the web request operation.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected internal set; }
        public float progress { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

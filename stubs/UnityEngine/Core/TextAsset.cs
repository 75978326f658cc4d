// Stand-in for Unity's TextAsset (engine not rebuilt).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}

// Stand-in for Unity's UI Text (engine not rebuilt): holds its string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}

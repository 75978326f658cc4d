// Stand-in for Unity's PointerEventData (engine not rebuilt): the scripts read none of it.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }
}

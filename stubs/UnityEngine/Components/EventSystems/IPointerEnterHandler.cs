// Stand-in for Unity's IPointerEnterHandler (engine not rebuilt): called by GazePointer.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}

// Stand-in for Unity's IPointerDownHandler (engine not rebuilt): called by GazePointer.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

// Stand-in for Unity's IPointerExitHandler (engine not rebuilt): called by GazePointer.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

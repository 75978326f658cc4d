// Stand-in for Unity's UI Button (engine not rebuilt): GazePointer.Click invokes onClick while enabled and interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }
}

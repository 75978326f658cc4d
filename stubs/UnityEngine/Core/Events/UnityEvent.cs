// Stand-in for Unity's UnityEvent (engine not rebuilt).
namespace UnityEngine.Events
{
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { if (calls != null) calls(); }
    }
}

// Stand-in for Unity's UnityAction (engine not rebuilt).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

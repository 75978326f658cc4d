// Stand-in for the headset's gaze input module (not a Unity API): the host looks at and taps objects through it.
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class GazePointer
    {
        public static GameObject Current;

        // Pointer exit on the previous target, enter on the new one (null: look away).
        public static void Gaze(GameObject target)
        {
            if (target == Current) return;
            GameObject old = Current;
            Current = target;
            if (old != null) Execute<IPointerExitHandler>(old, h => h.OnPointerExit(new PointerEventData()));
            if (target != null) Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(new PointerEventData()));
        }

        public static void Click(GameObject target)
        {
            Gaze(target);
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
            Button b = target.GetComponentInParent<Button>();
            if (b != null && b.isActiveAndEnabled && b.interactable) b.onClick.Invoke();
        }

        // Like Unity's ExecuteEvents.ExecuteHierarchy: every active handler on the first object up the chain that has one.
        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool found = false;
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    T h = c as T;
                    Behaviour b = c as Behaviour;
                    if (h == null || (b != null && !b.isActiveAndEnabled)) continue;
                    found = true;
                    call(h);
                }
                if (found) return;
            }
        }
    }
}

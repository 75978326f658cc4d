// Stand-in for Unity's Behaviour (engine not rebuilt): enabling sends OnEnable/OnDisable while the object is active.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awake, started, onEnableSent;

        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; Engine.EnabledChanged(this); }
        }

        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
    }
}

// Stand-in for Unity's Camera (engine not rebuilt): main is the enabled camera tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane;
        public int cullingMask;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }
}

// Stand-in for the Oculus Gear VR touchpad (OVRTouchpad, outside package): a device stand-in; the host raises the swipes through RaiseTouch.
using System;

public static class OVRTouchpad
{
    public enum TouchEvent { Left, Right, Up, Down }

    public class TouchArgs : EventArgs
    {
        public TouchEvent TouchType;
    }

    public static event EventHandler TouchHandler;

    private static bool s_Created;

    // The touchpad reports nothing until it is created.
    public static void Create()
    {
        s_Created = true;
    }

    // Stand-in API: one swipe on the device.
    public static void RaiseTouch(TouchEvent e)
    {
        if (s_Created && TouchHandler != null)
            TouchHandler(null, new TouchArgs { TouchType = e });
    }
}

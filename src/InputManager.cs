/*
 * Turns mouse, keyboard and Oculus touchpad input into static swipe and tap events that other
 * scripts subscribe to. Update polls Fire1 for taps and the Space, Backspace and Down Arrow keys
 * for forward, backward and down swipes. HandleTouchHandler maps touchpad swipes once Start has
 * registered it with OVRTouchpad. Both tap paths go through TapOccurred, where a subscriber to
 * OverrideTapEvent takes the tap in place of SingleTapEvent subscribers. The lock and swipe Allow
 * flags are checked only on the touchpad path, and key presses ignore them.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

	public delegate void InputDelegate();

	public static event InputDelegate SwipeForwardEvent;
	public static event InputDelegate SwipeBackwardEvent;
	public static event InputDelegate SingleTapEvent;
    public static event InputDelegate SwipeDownEvent;

    public static event InputDelegate OverrideTapEvent;

    //Tap and hold attempt
    private const float TOUCH_HOLD_TIME_LIMIT = 0.2f;
	private const float TOUCH_SENSIBILITY = 2f;
	public bool AllowSwipeFW = true;
	public bool AllowSwipeBW = true;
	public bool AllowTap = true;
	private float currWait;
	private bool tapping;
	public bool m_LockControls;
	private Vector2 m_MoveDirection = Vector3.zero;
	/// <summary>
	/// Set in Awake to the instance that woke last, so other scripts can reach LockControls and the
	/// flags through it.
	/// </summary>
	public static InputManager Instance;
		private OVRTouchpad.TouchArgs debugTouchArgs = new OVRTouchpad.TouchArgs ();
	private static float minWaitForHold = 0.5f; //seconds
	private float minMove = 100f;
	private Vector3 tapStartPos = Vector3.zero;

	void Awake(){
		Instance = this;
	}

	void Start () {
		OVRTouchpad.Create ();
		OVRTouchpad.TouchHandler += HandleTouchHandler;
	}

	public void CleanUp() 
	{
		// Removes the handler from the static touchpad event, so a destroyed manager is no longer
		// called.
		OVRTouchpad.TouchHandler -= HandleTouchHandler;
	}

	void OnDestroy()
	{
		CleanUp();
	}

	void Update()
	{
		if( Input.GetButtonDown("Fire1") )
		{
			tapStartPos = Input.mousePosition;
			tapping = true;
			currWait = minWaitForHold;
		}
		if( Input.GetButton("Fire1") )
		{
			currWait -= Time.deltaTime;
			// After the button has been held for minWaitForHold (0.5 s) within minMove (100)
			// pixels of where it went down, a tap is raised on every frame it stays held, and once
			// more on release.
			if( currWait <= 0 && Vector3.Distance( Input.mousePosition, tapStartPos) <= minMove )
			{
				TapOccurred();
			}
		}

		if( Input.GetButtonUp("Fire1") )
		{
			tapping = false;

			if( Vector3.Distance( Input.mousePosition, tapStartPos) <= minMove )
			{
				TapOccurred();
			}

		}

		if( Input.GetKeyDown(KeyCode.Space) )
		{
			if( SwipeForwardEvent != null )
				SwipeForwardEvent();
		}
		if( Input.GetKeyDown(KeyCode.Backspace) )
		{
			if( SwipeBackwardEvent != null )
				SwipeBackwardEvent();
		}
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if( SwipeDownEvent != null )
                SwipeDownEvent();
        }

    }

    public void LockControls()
    {
    	m_LockControls = true;
    }

    public void UnlockControls()
    {
    	m_LockControls = false;
    }

    public void TapOccurred()
    {
    	if( !AllowTap )
    		return;

    	if(OverrideTapEvent != null)
    	{
    		OverrideTapEvent();
    	}
    	else
    	{
	    	if( SingleTapEvent != null )
		    	SingleTapEvent();
    	}
    }

	void HandleTouchHandler(object sender, System.EventArgs evt){
		OVRTouchpad.TouchArgs touchArgs = (OVRTouchpad.TouchArgs)evt;
		OVRTouchpad.TouchEvent touchEvent = touchArgs.TouchType;
		
		if(m_LockControls)
			return;

		switch (touchEvent) {
			// A touchpad Left swipe raises the forward event and Right raises the backward event.
			// Up is ignored.
			case OVRTouchpad.TouchEvent.Left:
				if(SwipeForwardEvent != null && AllowSwipeFW)
					SwipeForwardEvent();
				break;
			case OVRTouchpad.TouchEvent.Right:
				if(SwipeBackwardEvent != null && AllowSwipeBW)
					SwipeBackwardEvent();
				break;
			case OVRTouchpad.TouchEvent.Up:
				break;
			case OVRTouchpad.TouchEvent.Down:
				if(SwipeDownEvent != null)
					SwipeDownEvent();
				break;
		}
	}
}

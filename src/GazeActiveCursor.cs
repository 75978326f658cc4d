/*
 * Shows a cursor object for showTime seconds after a request. Awake stores this component in the
 * static Instance and hides the cursor. Show or ShowAtTime set the start time and a flag, and
 * Update keeps the cursor active until that many seconds have passed, then hides it and clears the
 * flag.
 */
using UnityEngine;

public class GazeActiveCursor : MonoBehaviour
{

    public static GazeActiveCursor Instance;
    public GameObject cursorObject;
    System.DateTime startTime;
    bool showing;
    public double showTime = 4;
    // Use this for initialization
    void Awake ()
    {
        Instance = this;

        startTime = System.DateTime.Now;
        cursorObject.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
        if (showing)
        {
            // DateTime.Now is wall-clock time, so it keeps counting regardless of Time.timeScale;
            // a start time 5 seconds in the past with showTime 4 hides the cursor at once.
            if ((System.DateTime.Now - startTime).TotalSeconds < showTime)
            {
                cursorObject.SetActive(true);
            }
            else
            {
                cursorObject.SetActive(false);
                showing = false;
            }
        }
    }

    public void ShowAtTime(System.DateTime t)
    {
        startTime = t;
        showing = true;
    }

    public static void Show()
    {
        if (Instance != null)
        {
            Instance.ShowAtTime(System.DateTime.Now);
        }
    }
}

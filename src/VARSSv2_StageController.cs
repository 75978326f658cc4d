/*
 * Plays one downloaded ad in a theater scene and reports its progress through the VARSSv2 object
 * passed in. The coroutine fades out and hides the main camera, enables the theater camera and the
 * 360 or flat player by ad type, loads the video and waits for the player's OnReady. It then plays
 * the video, runs a countdown, reports quartiles and completion by elapsed time, and samples the
 * camera pose every half second. isPlayingAD is shared by that coroutine, the tracking loop and
 * the player callbacks, and keeps the ad running until StopADPlay or a player error clears it.
 * Cleanup then restores the game camera, runs the callback and clears adMachine.isPlayingAD.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TortaZaTools;

public enum FadeInOutStatus
{
    In = 0,
    Out = 1,
    InOut = 2,
    In_OutAfterCollision = 3,
    InAfterCollision = 4,
    OutAfterCollision = 5,
    InOutAfterCollision = 6,
}

public class VARSSv2_StageController : MonoBehaviour
{
    public GameObject smallTheater;
    public GameObject largeTheater;
    public GameObject theaterCamObj;
    public LSScreenFader theaterCamFader;
    public MediaPlayerCtrl smallTheater2DPlayer;
    public MediaPlayerCtrl threesixthyPlayer;

    public Animator buttonAnimator;

    public Text clockTimerLabel;


    GameObject gameCamObj;

    /// <summary>
    /// Player for the current ad; SetCurrentPlayerAndCallback sets it and CleanUpADScene clears it.
    /// </summary>
    MediaPlayerCtrl current_MPlayer;

    /// <summary>
    /// Set by the player's OnReady and OnVideoFirstFrameReady callbacks and polled by the
    /// coroutine.
    /// </summary>
    bool mPlayerIsReady = false;
    bool mFrameReady = false;

    /// <summary>
    /// Local run flag, separate from adMachine.isPlayingAD; clearing it ends the loading wait, the
    /// playback loop and TrackingSystem.
    /// </summary>
    bool isPlayingAD = false;

	void Start ()
    {
		
	}
	

	void Update ()
    {
		
	}

    public void ProcessAndPlayAD(TortaZa.VARSSv2EntryData adData, Action callback, TortaZa.VARSSv2 adMachine, bool isValueEx = false)
    {
        // Reset so flags left over from an earlier ad cannot skip this ad's waits.
        mPlayerIsReady = false;
        mFrameReady = false;
        StartCoroutine(ProcessAndPlayADCoR(adData, callback, adMachine, isValueEx));
    }

    public void StopADPlay()
    {
        // Only clears the flag; the coroutine notices it on its next frame and does the reporting
        // and cleanup there.
        isPlayingAD = false;
    }

    IEnumerator ProcessAndPlayADCoR(TortaZa.VARSSv2EntryData adData, Action callback, TortaZa.VARSSv2 adMachine, bool isValueEx = false)
    {
        isPlayingAD = true;

        // Camera Fade Out and Hide Camera Main
        gameCamObj = Camera.main.gameObject;

        // Camera.main must exist here. A fader is added when the camera has none, and
        // FadeOutScreen's return value is used as the wait in seconds.
        LSScreenFader gameCamFader = gameCamObj.GetComponent<LSScreenFader>();

        if (!gameCamFader)
        {
            gameCamFader = gameCamObj.AddComponent<LSScreenFader>();
        }

        yield return new WaitForSeconds(gameCamFader.FadeOutScreen());
       
        // The game camera object is kept in a field so cleanup can re-enable it, since Camera.main
        // does not find it while it is inactive.
        gameCamObj.SetActive(false);

        theaterCamObj.SetActive(true);

        // Both 360 types use the 360 player; every other type uses the flat player in the small
        // theater.
        if (adData.adType == TortaZa.VARSSv2EntryData.VARSSADUnitType.Standard360 ||
            adData.adType == TortaZa.VARSSv2EntryData.VARSSADUnitType.Standard360Enhanced)
        {
            threesixthyPlayer.gameObject.SetActive(true);
            SetCurrentPlayerAndCallback(threesixthyPlayer);
        }
        else
        {
            smallTheater.SetActive(true);
            SetCurrentPlayerAndCallback(smallTheater2DPlayer);
        }

        // load the video and wait
        if (!string.IsNullOrEmpty(current_MPlayer.m_strFileName))
        {
            // A file loaded earlier is stopped and unloaded before the new one is loaded.
            current_MPlayer.Stop();
            current_MPlayer.UnLoad();
            current_MPlayer.m_strFileName = null;
        }

        current_MPlayer.m_strFileName = adData.GetVarssFileLocation();
        current_MPlayer.Load(adData.GetVideoFileLocation());

        while (!mPlayerIsReady)
        {
            // A load error (OnError) ends the ad unplayed: no reports, the game view comes back and
            // the callback runs.
            if (!isPlayingAD)
            {
                gameCamObj.SetActive(true);
                CleanUpADScene();
                yield return new WaitForSeconds(gameCamFader.FadeInScreen());
                if (callback != null)
                    callback();
                adMachine.isPlayingAD = false;
                yield break;
            }
            yield return null;
        }

        // setup Time;
        clockTimerLabel.text = "--";

        yield return new WaitForSeconds(0.2f); // make sure the screen isn't black

        // Video fade in
        yield return new WaitForSeconds(theaterCamFader.FadeInScreen());

        // Reports the play before the video starts; the reply's startTime is later sent with the
        // completion and close reports.
        adMachine.AdPlay();

        // play the video and wait for first frame
        current_MPlayer.Play();

        // Also ends if the ad is stopped before the first frame arrives.
        while (!mFrameReady && isPlayingAD)
        {
            yield return null;
        }

        // Traking SETUP!
        LSLog.Log("Eye / Pos Tracking: Start Tracking System");
        _trackingData = null;
        _trackingData = new List<TortaZa.VARSSv2.EyeTrackData>();
        
        // Started by name, so the StopCoroutine call with the same name after playback can stop
        // it.
        StartCoroutine("TrackingSystem");

        // shows the video
        int duration = current_MPlayer.GetDuration();
        int startTime = (int)(Time.time * 1000);
        
        int quarterD = (duration / 4);
        int halfD = quarterD * 2;
        int threefD = quarterD * 3;

        // displayRate is the countdown length in seconds, and -1 turns the countdown off. Value
        // exchange counts down the whole video instead, capped at 60: 45000 ms gives 45 and 90000
        // ms gives 60.
        int forcedTime = adData.displayRate;
        int trueForceTime = adData.displayRate;

        if (isValueEx)
        {
            forcedTime = duration/1000 > 60 ? 60 : duration/1000;
            trueForceTime = forcedTime;
        }

        // Runs until StopADPlay or OnError clears isPlayingAD; OnEnd only logs, so reaching the
        // end of the video does not leave this loop.
        while (isPlayingAD)
        {
            // Elapsed milliseconds since the first frame, taken from Time.time, so it follows the
            // game's time scale.
            int lapsTime = (int)(Time.time * 1000) - startTime;

            if (forcedTime != -1)
            {
                forcedTime = trueForceTime - (lapsTime / 1000);
                // Once the countdown reaches zero, the back-to-game button animation is played and
                // the label holds 0.
                if (forcedTime <= 0)
                {
                    buttonAnimator.Play("ShowBackToGame");
                    forcedTime = 0;
                }

                clockTimerLabel.text = forcedTime.ToString();
            }

            if (lapsTime > quarterD)
            {
                LSLog.Log("Tracking Submitted: first quarter", LSLog.LogColor.lime);

                adMachine.OnFirstQuartilePlay();

                // Moving a mark to int.MaxValue makes each report fire once, since lapsTime can
                // never exceed it.
                quarterD = int.MaxValue;
            }

            if (lapsTime > halfD)
            {
	            LSLog.Log("Tracking Submitted: second quarter", LSLog.LogColor.lime);
                adMachine.OnSecondQuartilePlay();

                halfD = int.MaxValue;
            }


            if (lapsTime > threefD)
            {
                LSLog.Log("Tracking Submitted: third quarter", LSLog.LogColor.lime);
                adMachine.OnThirdQuartilePlay();

                threefD = int.MaxValue;
            }

            if (lapsTime > duration)
            {
                LSLog.Log("Tracking Submitted: completed AD", LSLog.LogColor.lime);
                adMachine.AdCompleted();

                duration = int.MaxValue;
            }

            yield return null;
        }

        // stop tracking
	    StopCoroutine ("TrackingSystem");
	    // Every sample collected during playback goes with the close report.
	    adMachine.AdEnd(_trackingData.ToArray ());

        // Fade to gameview
        yield return new WaitForSeconds(theaterCamFader.FadeOutScreen());

        // Stop / Unload / Hide Video and Disable Renderer!
        // Show Camera Main
        gameCamObj.SetActive(true);

        // revert to main camera
        CleanUpADScene();

        yield return new WaitForSeconds(0.2f);

        yield return new WaitForSeconds(gameCamFader.FadeInScreen());

        if (callback != null)
            callback();

        adMachine.isPlayingAD = false;

        yield break;
    }

    /// <summary>
    /// Must run once per play and after SetCurrentPlayerAndCallback, because it clears
    /// current_MPlayer.
    /// </summary>
    void CleanUpADScene()
    {
        // A new delegate for the same method and target equals the subscribed one, so these lines
        // remove the handlers added in SetCurrentPlayerAndCallback.
        current_MPlayer.OnReady -= new MediaPlayerCtrl.VideoReady(OnReady);
        current_MPlayer.OnVideoFirstFrameReady -= new MediaPlayerCtrl.VideoFirstFrameReady(OnFirstFrameReady);
        current_MPlayer.OnVideoError -= new MediaPlayerCtrl.VideoError(OnError);
        current_MPlayer.OnEnd -= new MediaPlayerCtrl.VideoEnd(OnEnd);
        current_MPlayer.OnResize -= new MediaPlayerCtrl.VideoResize(OnResize);

        current_MPlayer.Stop();
        current_MPlayer.UnLoad();
        current_MPlayer.m_strFileName = null;

        // Restores the mainTexture captured before playback on the shared material, which every
        // renderer using that material sees.
        current_MPlayer.GetComponent<Renderer>().sharedMaterial.mainTexture = playerTexture;
        current_MPlayer = null;
        playerTexture = null;

        // Both theaters are hidden, whichever one was used.
        theaterCamObj.SetActive(false);
        smallTheater.SetActive(false);

        threesixthyPlayer.gameObject.SetActive(false);
    }

    void SetCurrentPlayerAndCallback(MediaPlayerCtrl m_player)
    {
        current_MPlayer = m_player;
        m_player.OnReady += new MediaPlayerCtrl.VideoReady(OnReady);
        m_player.OnVideoFirstFrameReady += new MediaPlayerCtrl.VideoFirstFrameReady(OnFirstFrameReady);
        m_player.OnVideoError += new MediaPlayerCtrl.VideoError(OnError);
        m_player.OnEnd += new MediaPlayerCtrl.VideoEnd(OnEnd);
        m_player.OnResize += new MediaPlayerCtrl.VideoResize(OnResize);

        // The material's texture is saved here so CleanUpADScene can restore it.
        playerTexture = current_MPlayer.GetComponent<Renderer>().sharedMaterial.mainTexture;
        // Resets the button, so the back-to-game state from an earlier ad is not shown.
        buttonAnimator.Play("BaseButtonState");
    }

    void OnReady()
    {
        LSLog.Log("mPlayer: OnReady", LSLog.LogColor.cyan);
        mPlayerIsReady = true;
    }

    void OnFirstFrameReady()
    {
        LSLog.Log("mPlayer: OnFirstFrameReady", LSLog.LogColor.cyan);
        mFrameReady = true;
    }

    void OnEnd()
    {
        LSLog.Log("mPlayer: OnEnd", LSLog.LogColor.cyan);
    }

    void OnResize()
    {
        LSLog.Log("mPlayer: OnResize", LSLog.LogColor.cyan);
    }

    void OnError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {

        LSLog.LogError("mPlayer: Code--" + errorCode.ToString() + "  Info--" + errorCodeExtra.ToString());
        // The video cannot play: the ad ends as StopADPlay ends it.
        isPlayingAD = false;
    }

    List<TortaZa.VARSSv2.EyeTrackData> _trackingData;

    int trackingIndex = 0;

    /// <summary>
    /// Samples the theater camera every 0.5 s while isPlayingAD holds; after playback it is also
    /// stopped by name.
    /// </summary>
    IEnumerator TrackingSystem()
    {
        var ws = new WaitForSeconds(0.5f);
        trackingIndex = 0;

        // The first Camera found under the theater camera object is the one sampled.
        Camera trackingCam = theaterCamObj.GetComponentInChildren<Camera>();

        while (isPlayingAD)
        {
            yield return ws;
            LogTracking(trackingCam);
        }
    }

    void LogTracking(Camera cam)
    {
        TortaZa.VARSSv2.EyeTrackData part = new TortaZa.VARSSv2.EyeTrackData();

        part.index = trackingIndex;
        // localPosition is relative to the camera's parent, while forward is the view direction in
        // world space.
        part.v0 = cam.transform.localPosition;
        part.v1 = cam.transform.forward;
        part.time = GetTime();

        _trackingData.Add(part);

        trackingIndex++;
    }

    /// <summary>
    /// Milliseconds since the Unix epoch; the current time is converted to UTC before the epoch is
    /// subtracted.
    /// </summary>
    double GetTime()
    {
        var epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        var timeSpan = System.DateTime.Now.ToUniversalTime() - epochStart;

        return timeSpan.TotalMilliseconds;
    }

    /// <summary>
    /// Main texture of the player's material before playback; null after cleanup.
    /// </summary>
    Texture playerTexture;
}

// Stand-in for the MediaPlayerCtrl video player (outside package): loads a local file, "plays" it for a fixed placeholder length, raising the player's events.
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_ERROR { MEDIA_ERROR_UNKNOWN = 1, MEDIA_ERROR_IO = -1004 }

    public delegate void VideoReady();
    public delegate void VideoFirstFrameReady();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
    public delegate void VideoEnd();
    public delegate void VideoResize();

    public VideoReady OnReady;
    public VideoFirstFrameReady OnVideoFirstFrameReady;
    public VideoError OnVideoError;
    public VideoEnd OnEnd;
    public VideoResize OnResize;

    public string m_strFileName;

    // The placeholder videos carry no real length.
    private const int DurationMs = 8000;

    private string m_Loading;
    private float m_LoadTime;
    private bool m_Ready;
    private bool m_Playing;
    private bool m_FirstFrame;
    private float m_PlayTime;

    public void Load(string path)
    {
        UnLoad();
        m_Loading = path;
        m_LoadTime = Time.time;
    }

    public void Play()
    {
        if (!m_Ready)
            return;
        m_Playing = true;
        m_FirstFrame = false;
        m_PlayTime = 0f;
    }

    public void Stop()
    {
        m_Playing = false;
    }

    public void UnLoad()
    {
        m_Loading = null;
        m_Ready = false;
        m_Playing = false;
    }

    public int GetDuration()
    {
        return m_Ready ? DurationMs : 0;
    }

    void Update()
    {
        if (m_Loading != null && Time.time > m_LoadTime)
        {
            string file = m_Loading.StartsWith("file://") ? m_Loading.Substring(7) : m_Loading;
            m_Loading = null;
            if (!File.Exists(file))
            {
                if (OnVideoError != null)
                    OnVideoError(MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN, MEDIAPLAYER_ERROR.MEDIA_ERROR_IO);
                return;
            }
            m_Ready = true;
            if (OnReady != null)
                OnReady();
            if (OnResize != null)
                OnResize();
        }
        if (!m_Playing)
            return;
        if (!m_FirstFrame)
        {
            m_FirstFrame = true;
            if (OnVideoFirstFrameReady != null)
                OnVideoFirstFrameReady();
            return;
        }
        m_PlayTime += Time.deltaTime;
        if (m_PlayTime * 1000f >= DurationMs)
        {
            m_Playing = false;
            if (OnEnd != null)
                OnEnd();
        }
    }
}

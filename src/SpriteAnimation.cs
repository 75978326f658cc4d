/*
 * A serializable frame-by-frame sprite clip that its owner advances by calling Update each frame
 * and reads with GetCurrentImage. Update moves the frame index one step forward or backward
 * whenever the speed-scaled timer passes the per-frame delay, then stops or wraps depending on
 * loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SpriteAnimation
{
    [SerializeField]
    private string name;

    private float frameTimer;

    private int currentFrame;

    private bool isPlaying;

    [SerializeField]
    private bool loop;

    [SerializeField]
    private List<Sprite> spriteFrames;

    /// <summary>
    /// Read as seconds per frame: frameTimer must reach this value before the frame changes.
    /// </summary>
    [SerializeField]
    private float fps = 0.0416666675f;

    /// <summary>
    /// Scales elapsed time; a negative value plays the clip backward. A value of 0 freezes it,
    /// because the timer never falls to -fps in the reverse branch.
    /// </summary>
    private float speed = 1;

    public string Name
    {
        get { return name; }
    }

    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
        }
    }

    public bool IsPlaying
    {
        get { return isPlaying; }
        set
        {
            this.isPlaying = value;
        }
    }

    public void Update()
    {
        if (!isPlaying)
            return;

        this.frameTimer += Time.deltaTime * speed;

        if(speed > 0)
        {
            if (frameTimer >= this.fps)
            {
                currentFrame++;
                if (currentFrame >= spriteFrames.Count)
                {
                    if (!loop)
                    {
                        isPlaying = false;
                        currentFrame = spriteFrames.Count - 1;
                    }
                    else
                        currentFrame = 0;
                }
                // The timer restarts at 0 instead of carrying the excess, so at most one frame
                // advances per call.
                frameTimer = 0;
            }
        }
        else
        {
            if(frameTimer <= -fps)
            {
                currentFrame--;
                // A non-looping reverse clip ends at the first frame; a looping one wraps from the
                // first frame to the last.
                if(currentFrame <= 0)
                {
                    if (!loop)
                    {
                        isPlaying = false;
                    }
                    currentFrame = loop && currentFrame < 0 ? spriteFrames.Count - 1 : 0;
                }
                frameTimer = 0;
            }
        }
    }

    /// <summary>
    /// Rewinds to the first frame only; frameTimer and isPlaying keep their values.
    /// </summary>
    public void Reset()
    {
        currentFrame = 0;
    }

    /// <summary>
    /// Throws if spriteFrames is empty.
    /// </summary>
    public Sprite GetCurrentImage()
    {
        return spriteFrames[currentFrame];
    }
}

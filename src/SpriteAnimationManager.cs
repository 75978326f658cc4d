/*
 * Drives a UI Image from one of several SpriteAnimation clips. SetAnimation picks a clip by name
 * or list index, starts it and rewinds it, and Update then advances that clip each frame and
 * copies its current sprite to the image. Start selects the clip at index 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimationManager : MonoBehaviour
{
    [SerializeField]
    private Image image;

    [SerializeField]
    private List<SpriteAnimation> animations;

    private SpriteAnimation currentAnimation;

    public void SetAnimation(string name, bool overwriteReset = false)
    {
        // Requesting the clip that is already current does nothing unless overwriteReset is true,
        // which restarts it.
        if (currentAnimation != null && currentAnimation.Name == name && !overwriteReset)
            return;

        SpriteAnimation prevAnim = currentAnimation;
        currentAnimation = null;
        // The loop does not stop at a match, so with duplicate names the last one wins.
        for (int i = 0; i < animations.Count; i++)
        {
            if (animations[i].Name == name)
            {
                currentAnimation = animations[i];
            }
        }

        // An unknown name logs an error and leaves the previous animation untouched.
        if(currentAnimation == null)
        {
            currentAnimation = prevAnim;
            // Couldn't find animation or default animation.
            Debug.LogError("No Animations of name: " + name + " was found!");
            return;
        }

        //Change current animations
        // Load image sprite and load necessary data

        image.sprite = currentAnimation.GetCurrentImage();
        currentAnimation.IsPlaying = true;
        currentAnimation.Reset();
    }

    public void SetAnimation(int id)
    {
        SpriteAnimation prevAnim = currentAnimation;

        // An out-of-range id keeps the current clip. The error below appears only if no clip has
        // been chosen yet, and it reports the GameObject's name.
        if (id >= 0 && id < animations.Count)
        {
            currentAnimation = animations[id];
        }

        if (currentAnimation == null)
        {
            // Couldn't find animation or default animation.
            Debug.LogError("No Animations of name: " + this.name + " was found!");
            return;
        }

        //Change current animations
        // Load image sprite and load necessary data
        if (prevAnim != currentAnimation)
        {
            // Choosing the clip already running leaves it untouched instead of restarting it.
            image.sprite = currentAnimation.GetCurrentImage();
            currentAnimation.IsPlaying = true;
            currentAnimation.Reset();
        }
    }

    public float Speed {
        // Throws until a clip has been chosen.
        set { currentAnimation.Speed = value; }
    }

    private void Start()
    {
        SetAnimation(0);
    }

    private void Update()
    {
        if (this.currentAnimation != null)
        {
            this.currentAnimation.Update();

            image.sprite = currentAnimation.GetCurrentImage();
        }
    }
}

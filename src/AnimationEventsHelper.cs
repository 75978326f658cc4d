/*
 * Passes animation events to other components through public delegate fields. Each private handler
 * takes no arguments, is the kind Unity calls by name from an animation event, and invokes its
 * matching delegate. The delegates are plain fields rather than events, so listeners set them
 * directly.
 */
using UnityEngine;

public class AnimationEventsHelper : MonoBehaviour
{
    public delegate void OnAnimationEventJump();

    /// <summary>
    /// Because this is a field, assigning with = replaces any handler already there, while +=
    /// chains handlers.
    /// </summary>
    public OnAnimationEventJump OnAnimationJump;

    public delegate void OnAnimationEventJumpLanded();

    public OnAnimationEventJumpLanded OnAnimationJumpLanded;

    public delegate void OnAnimationEventJumpFinished();

    public OnAnimationEventJumpFinished OnAnimationJumpFinished;

    public delegate void OnAnimationEventBeginAttack();

    public OnAnimationEventBeginAttack OnAnimationBeginAttack;

    public delegate void OnAnimationEventEndAttack();

    public OnAnimationEventEndAttack OnAnimationEndAttack;

    public delegate void OnAnimationEventDieComplete();

    public OnAnimationEventDieComplete OnAnimationDiedComplete;

    public delegate void OnAnimationEventWalk();

    public OnAnimationEventWalk OnAnimationWalk;

    public delegate void OnAnimationEventRun();

    public OnAnimationEventRun OnAnimationRun;

    public delegate void OnAnimationEventAttack();

    public OnAnimationEventAttack OnAnimationAttack;

    void OnJump()
    {
        OnAnimationJump();
    }

    void OnJumpLanded()
    {
        OnAnimationJumpLanded();
    }

    void OnJumpFinished()
    {
        OnAnimationJumpFinished();
    }

    void OnAttack()
    {
        OnAnimationAttack();
    }

    void OnBeginAttack()
    {
        OnAnimationBeginAttack();
    }

    void OnEndAttack()
    {
        OnAnimationEndAttack();
    }

    /// <summary>
    /// This handler's name differs from the delegate it calls, OnAnimationDiedComplete.
    /// </summary>
    void OnAnimationDieComplete()
    {
        OnAnimationDiedComplete();
    }

    void OnWalk()
    {
        OnAnimationWalk();
    }

    void OnRun()
    {
        OnAnimationRun();
    }
}

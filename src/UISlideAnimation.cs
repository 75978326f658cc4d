using UnityEngine;
using System.Collections;

/// <summary>
/// Slides a menu element in from off screen and back out. The on-screen place is where the
/// element sits when it wakes; off screen is that place plus offScreenOffset.
/// </summary>
public class UISlideAnimation : MonoBehaviour
{
    public float tweenDur = 0.5f;
    public Vector3 offScreenOffset = new Vector3(1920f, 0f, 0f);

    private Vector3 onScreenPos;
    // Bumped by every Animate so a slide still running gives way to the newest one.
    private int slideId;

    void Awake()
    {
        onScreenPos = transform.localPosition;
    }

    public void Animate(bool show, float delay)
    {
        // Hiding something already hidden does nothing.
        if (!show && !gameObject.activeSelf)
            return;

        slideId++;

        if (show)
        {
            gameObject.SetActive(true);
            transform.localPosition = onScreenPos + offScreenOffset;
            StartCoroutine(Slide(onScreenPos, delay, false, slideId));
        }
        else
        {
            StartCoroutine(Slide(onScreenPos + offScreenOffset, delay, true, slideId));
        }
    }

    IEnumerator Slide(Vector3 to, float delay, bool hideAtEnd, int id)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        Vector3 from = transform.localPosition;
        float t = 0;
        while (t < tweenDur)
        {
            if (id != slideId)
                yield break;

            float k = t / tweenDur;
            transform.localPosition = from + (to - from) * (k * k * (3f - 2f * k));
            yield return null;
            t += Time.deltaTime;
        }

        if (id != slideId)
            yield break;

        transform.localPosition = to;
        if (hideAtEnd)
            gameObject.SetActive(false);
    }
}

/*
 * Makes a Light flicker at random intervals by dimming it to a random intensity and back. The
 * coroutine restarts itself after each flicker, so it runs for the life of the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlickerLight : MonoBehaviour {
    private Light m_light;
    private float baseIntensity;
    public float flickerSpeed = 0.15f;

    public float minFlicker = 0.15f;

	void Awake () {
        m_light = GetComponent<Light>();
        baseIntensity = m_light.intensity;
        StartCoroutine(RandomFlicker());
    }

    /// <summary>
    /// After a random wait of 0.05 to 2 seconds, intensity ramps from base to a random level over
    /// flickerSpeed seconds, then back. For example, with base 1, target 0.4 and flickerSpeed 0.15,
    /// the intensity is 0.7 at t = 0.075.
    /// </summary>
    IEnumerator RandomFlicker() {
        yield return new WaitForSeconds(Random.Range(0.05f, 2.0f));

        float newIntensity = Random.Range(minFlicker, baseIntensity);

        float t = 0.0f;
        while(t < flickerSpeed) {
            m_light.intensity = Mathf.Lerp(baseIntensity, newIntensity, t / flickerSpeed);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }

        t = 0.0f;
        while (t < flickerSpeed) {
            m_light.intensity = Mathf.Lerp(newIntensity, baseIntensity, t / flickerSpeed);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }

        // Starts the next flicker as a coroutine of its own, and this one ends.
        StartCoroutine(RandomFlicker());
    }
}

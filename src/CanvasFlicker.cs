/*
 * Makes a canvas group flicker forever from one coroutine. Alpha falls quickly to 0.3, oscillates
 * for one second and climbs back to 1. It then holds for a random 0.1 to 1 second before
 * repeating.
 */
using System.Collections;
using UnityEngine;

public class CanvasFlicker : MonoBehaviour
{
  [SerializeField]
  CanvasGroup canvasGroup;

  float minFlickerOff = 0.1f;
  float maxFlickerOff = 1.0f;

  void Start()
  {
    StartCoroutine(OnFlicker());
  }

  IEnumerator OnFlicker()
  {
    while (true)
    {
      while (canvasGroup.alpha > 0.3f)
      {
        canvasGroup.alpha -= Time.deltaTime * Random.Range(3.0f, 5.0f);
        yield return null;
      }

      float flockerEndTime = Time.time + 1.0f;
      while (Time.time < flockerEndTime)
      {
        // PingPong over 0.7 keeps alpha between 0.3 and 1.0 for this second.
        canvasGroup.alpha = 0.3f + Mathf.PingPong(Time.time, 0.7f);
        yield return null;
      }

      while (canvasGroup.alpha < 1)
      {
        canvasGroup.alpha += Time.deltaTime * Random.Range(3.0f, 5.0f);
        yield return null;
      }

      canvasGroup.alpha = 1;
      yield return new WaitForSeconds(Random.Range(minFlickerOff, maxFlickerOff));
    }
  }
}

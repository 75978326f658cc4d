/*
 * Returns a pooled particle object to ParticlePoolManager once it has been enabled for interval
 * seconds. OnEnable resets the timer, so each reuse gets the full interval.
 */
using UnityEngine;

public class DestroyInterval : MonoBehaviour {
    [SerializeField]
    private float interval;
    private float currentInterval;

    private void OnEnable() {
        currentInterval = 0;
    }

    private void Update() {
        currentInterval += Time.deltaTime;
        if (currentInterval >= interval) {
            ParticlePoolManager.Instance.Recycle(gameObject);
        }
    }
}

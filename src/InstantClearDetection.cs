/*
 * Kills each live Zombie-tagged collider that enters its trigger within 0.3 seconds of appearing,
 * and destroys itself after 10 seconds.
 */
using UnityEngine;

public class InstantClearDetection : MonoBehaviour
{
  float timer;

  private void Update()
  {
    timer += Time.deltaTime;
    if(timer > 10f)
      Destroy(gameObject);
  }

  void OnTriggerEnter(Collider collider)
  {
    if (timer > 0.3f)
      return;

    if (collider.gameObject.CompareTag("Zombie")
        && collider.gameObject.GetComponent<Zombie>().IsAlive)
    {
      collider.gameObject.GetComponent<Zombie>().Dead(false);
    }
  }
}

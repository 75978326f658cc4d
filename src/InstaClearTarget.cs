/*
 * Floats and spins a pickup; a collider tagged Bullet entering its trigger spawns the clear prefab
 * at its spot under the same parent and removes the pickup.
 */
using UnityEngine;

public class InstaClearTarget : MonoBehaviour
{
  [SerializeField]
  GameObject InstantClearPrefab;

  float movementY = 0;

  void Update()
  {
    // Vertical velocity is the sine of elapsed time, so the pickup bobs up and down.
    transform.position += Vector3.up * Mathf.Sin(movementY) * Time.deltaTime;
    movementY += Time.deltaTime;
    transform.Rotate(Vector3.up, 1);
  }

  void OnTriggerEnter(Collider collider)
  {
    if (collider.gameObject.CompareTag("Bullet"))
    {
      GameObject instaClear = GameObject.Instantiate(InstantClearPrefab, transform.position, Quaternion.identity);
      instaClear.transform.parent = transform.parent;
      Destroy(gameObject);
    }
  }
}

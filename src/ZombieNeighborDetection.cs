using UnityEngine;

/// <summary>
/// Support class for zombie checking trigger boundaries of other zombies and add them as current neighbors
/// </summary>
public class ZombieNeighborDetection : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Zombie")){
            // This detector sits on a child object; counts are kept on the parent Zombie.
            Zombie zombie = transform.parent.gameObject.GetComponent<Zombie>();
            zombie.NearestNeighborCount++;
                        
            zombie.Neighbors.Add(collider.gameObject);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Zombie")){
            Zombie zombie = transform.parent.gameObject.GetComponent<Zombie>();
            // Enter and exit must pair up, or the count and the list drift apart.
            zombie.NearestNeighborCount--;

            zombie.Neighbors.Remove(collider.gameObject);
        }
    }
}

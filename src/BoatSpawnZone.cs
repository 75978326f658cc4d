/*
 * Marks a boat launch point as free or taken and holds the point its boats travel to; BoatSpawner
 * closes it and Boat reopens it.
 */
using UnityEngine;

public class BoatSpawnZone : MonoBehaviour
{
    [SerializeField] private GameObject targetDestination;
    private bool isOpen = true;

    public bool IsOpen
    {
        get { return isOpen; }
        set { isOpen = value; }
    }

    public GameObject TargetDestination
    {
        get { return targetDestination; }
    }
}

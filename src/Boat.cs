/*
 * Carries civilians from a spawn zone to a beach point and back. OnSpawned fills the boat from the
 * civilian pool, and Update eases it toward TargetDestination, raising the dropEntrance animator
 * flag when it arrives with passengers. Once no passenger is left aboard, Update clears the list
 * and lowers the flag, and OnEntranceUp points the boat back at its start. Reaching a destination
 * with no passengers hands the boat to BoatSpawner for recycling and reopens its BoatZone.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boat : MonoBehaviour
{
    [SerializeField] private List<GameObject> spawnPoints;
    [SerializeField] private Animator animatorController;
    private Vector3 targetDestination;

    public Vector3 TargetDestination
    {
        set { targetDestination = value; }
    }

    private BoatSpawnZone boatZone;

    public BoatSpawnZone BoatZone
    {
        set { boatZone = value; }
    }

    [SerializeField] private GameObject civiTargetDestination;
    private Vector3 startPosition;
    private bool hasReachedBeachDestination;
    private List<Civilian> civilians = new List<Civilian>();

    void OnSpawned()
    {
        if (!ZombieData.Instance.CanSpawnCivi()) { return; }

        // Each spawn point seats one civilian, and the cap is checked again after each seat, so a
        // boat can leave only partly filled.
        for (int i = 0; i < spawnPoints.Count; ++i)
        {
            GameObject go = CivilianPoolManager.Instance
                .Instantiate(spawnPoints[i].transform.position,
                    transform.rotation);

            Civilian civi = go.GetComponent<Civilian>();
            // Passengers ride with navigation turned off and are parented to the boat; IsOnBoat is
            // the flag Update polls to see who has gone ashore.
            civi.IsOnBoat = true;
            civi.EnableNavMesh(false);

            civi.BeginBoatSequenceAnimation();

            go.transform.parent = this.transform;
            civilians.Add(civi);
            ZombieData.Instance.currentCivilianGameObjects++;

            if (!ZombieData.Instance.CanSpawnCivi()) { break; }
        }

        // Recorded after loading so that OnEntranceUp can send the boat back here.
        startPosition = transform.position;
    }

    void Update()
    {
        if (hasReachedBeachDestination == false)
        {
            Vector3 dir = targetDestination - transform.position;
            float distance = dir.magnitude;

            // With passengers the boat only raises the flag and keeps easing in. With none it is
            // recycled, which covers both the return trip and a boat spawned when no civilian
            // could be added.
            if (distance < 0.5f)
            {
                if (civilians.Count > 0)
                {
                    animatorController.SetBool("dropEntrance", true);
                }
                else
                {
                    BoatSpawner.Instance.Recycle(gameObject);
                    boatZone.IsOpen = true;
                }
            }

            dir /= distance;
            // Moves half the remaining distance per second, so the boat slows as it nears the
            // target: 10 units away with a 0.02 s frame, it moves 0.1 units.
            transform.position += dir * distance * 0.5f * Time.deltaTime;
        }
        else
        {
            if (civilians.Count == 0) { return; }

            bool allHaveFinished = true;
            for (int i = 0; i < civilians.Count; ++i)
            {
                if (civilians[i].IsOnBoat)
                {
                    allHaveFinished = false; break;
                }
            }

            if (allHaveFinished)
            {
                civilians.Clear();
                animatorController.SetBool("dropEntrance", false);
            }
        }
    }

    void OnEntranceUp()
    {
        if (hasReachedBeachDestination)
        {
            targetDestination = startPosition;
            hasReachedBeachDestination = false;
        }
    }

    /// <summary>
    /// Sends the passengers still aboard to the beach point; Update then waits for them to leave.
    /// </summary>
    void OnEntranceDown()
    {
        for (int i = 0; i < civilians.Count; ++i)
        {
            if (civilians[i].IsOnBoat) { civilians[i].MoveToBeach(civiTargetDestination.transform.position); }
        }

        hasReachedBeachDestination = true;
    }
}

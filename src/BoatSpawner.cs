/*
 * Launches waves of pooled boats into free spawn zones. Update calls Spawn each time
 * waveTimerDelay runs out, and the first wave comes on the first frame because the timer starts at
 * zero. Each launch picks a random open zone, gives the boat that zone's destination and closes
 * the zone until the boat is recycled. Awake sets the static Instance, which Boat uses to return
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoatSpawner : MonoBehaviour
{
    [SerializeField] private LSPool pool;
    [SerializeField] private GameObject boatPrefab;
    [SerializeField] private float waveTimerDelay;
    private float currentWaveTimer;
    [SerializeField] private int BoatIncreaseOnEveryWave;
    [SerializeField] private List<BoatSpawnZone> boatZones;
    private static BoatSpawner instance;
    private float currentBoatCount = 1;

    public static BoatSpawner Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        currentWaveTimer = 0f;
        instance = this;
    }

    void Update()
    {
        currentWaveTimer -= Time.deltaTime;
        if (currentWaveTimer <= 0f)
        {
            Spawn();
            currentWaveTimer = waveTimerDelay;
        }
    }

    void Spawn()
    {
        if (!ZombieData.Instance.CanSpawn()) { return; }

        // currentBoatCount grows by 1/BoatIncreaseOnEveryWave each wave, and the loop runs while i
        // is below it, so any fraction adds a boat. With 4, the counts 1, 1.25 and 1.5 give one
        // boat, then two, then two.
        for (int i = 0; i < currentBoatCount; ++i)
        {
            if (!AreAnyBoatZonesOpen()) { return; }

            int idx = GetOpenBoatZoneIdx();

            Boat boat = pool.Spawn(boatPrefab.transform,
                boatZones[idx].transform.position,
                boatZones[idx].transform.rotation, this.transform).gameObject.GetComponent<Boat>();
            boat.TargetDestination = boatZones[idx].TargetDestination.transform.position;
            boat.BoatZone = boatZones[idx];

            boatZones[idx].IsOpen = false;

            if (!ZombieData.Instance.CanSpawn()) { break; }
        }
        currentBoatCount += 1f / BoatIncreaseOnEveryWave;
    }

    public void ForceSpawn(int amount)
    {
        boatZones = UtilityFunctions.ShuffleList<BoatSpawnZone>(boatZones);
        for (int i = 0; i < amount; ++i)
        {
            // Stops early once every zone is taken, so fewer than amount boats may launch. Unlike
            // Spawn, it does not check the ZombieData cap.
            if (!AreAnyBoatZonesOpen()) { return; }

            int idx = GetOpenBoatZoneIdx();

            Boat boat = pool.Spawn(boatPrefab.transform,
                boatZones[idx].transform.position,
                boatZones[idx].transform.rotation, this.transform).gameObject.GetComponent<Boat>();
            boat.TargetDestination = boatZones[idx].TargetDestination.transform.position;
            boat.BoatZone = boatZones[idx];

            boatZones[idx].IsOpen = false;
        }
    }

    bool AreAnyBoatZonesOpen()
    {
        bool isOpen = false;
        for (int i = 0; i < boatZones.Count; ++i)
        {
            if (boatZones[i].IsOpen)
            {
                isOpen = true; break;
            }
        }
        return isOpen;
    }

    int GetOpenBoatZoneIdx()
    {
        int returnIdx = -1;
        // Retries random indices until an open zone turns up. Callers must first confirm that an
        // open zone exists, as AreAnyBoatZonesOpen does, or the loop would not end.
        while (returnIdx == -1)
        {
            int idx = Random.Range(0, boatZones.Count);
            if (boatZones[idx].IsOpen) 
            { returnIdx = idx; }
        }
        return returnIdx;
    }

    public void Recycle(GameObject go)
    {
        pool.Despawn(go.transform);
    }
}

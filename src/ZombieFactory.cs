using UnityEngine;

/// <summary>
/// Class to create zombies
/// </summary>
public class ZombieFactory
{
    /// <summary>
    /// Objects come from the pool, so callers get reused instances whose OnEnable/OnSpawned reset
    /// their state.
    /// </summary>
    public static GameObject Create(ZombiePoolManager.ZombieType zombieType, Vector3 position, Quaternion rotation)
    {
        return ZombiePoolManager.Instance.Instantiate(zombieType, position, rotation);
    }
}

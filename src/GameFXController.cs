/*
 * Scene singleton that creates the zombie death effect at a world position. Awake registers the
 * instance. The getter logs an error when no instance exists yet but still returns null.
 */
using UnityEngine;

public class GameFXController : MonoBehaviour {
    private static GameFXController instance;
    public static GameFXController Instance {
        get {
            if (instance == null) {
                Debug.LogError("No GameFXController in scene!");
            }
            return instance;
        }
    }

    public GameObject zombieDeathPrefab;

    public void PlayZombieDeath(Vector3 worldPos) {
        // Each call creates a new object from the prefab.
        GameObject newFX = Instantiate(zombieDeathPrefab);
        newFX.transform.position = worldPos;
    }

    void Awake() {
        instance = this;
    }
}

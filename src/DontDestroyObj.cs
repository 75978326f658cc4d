/*
 * Keeps this GameObject across scene loads.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour {

    void Awake () {
        DontDestroyOnLoad(gameObject);
	}
}

/*
 * Returns this object to LSPool once its AudioSource stops playing.
 */
using UnityEngine;

public class AutoAudioDeath : MonoBehaviour {
	private void Update() {
		if (!GetComponent <AudioSource>().isPlaying) {
			LSPool.instance.Despawn(transform);
		}
	}
}

/*
 * Spawns zombie prefabs by ZombieType from the inherited LSPool and tracks each successful spawn
 * in activeZombies. ZombieDied drops an entry from that list, while Recycle only despawns and
 * leaves the list as it is. KillRemainingZombies runs a coroutine that spreads Dead(true) calls
 * across about one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombiePoolManager : PoolManager {

	[SerializeField]
	private GameObject m_NormalZombiePrefab;
	[SerializeField]
	private GameObject m_ZombieTankPrefab;
	[SerializeField]
	private GameObject m_ZombieJumperPrefab;

	[SerializeField]
	private List <GameObject> activeZombies;

	public enum ZombieType {
		NONE,
		NORMAL,
		JUMPER,
		TANK,

	}

	private static ZombiePoolManager instance;
	public static ZombiePoolManager Instance { get { return instance; } }



	private void Awake() {
		instance = this;
		// The list is rebuilt here, replacing any serialized contents.
		activeZombies = new List <GameObject>();
	}

	public GameObject Instantiate(ZombieType zombieType, Vector3 position, Quaternion rotation) {
		GameObject instantiatedZombie = null;

		switch (zombieType) {
			case ZombieType.NORMAL:
				instantiatedZombie = m_pool.Spawn(m_NormalZombiePrefab.transform, position, rotation, transform).gameObject;
				break;
				
			case ZombieType.TANK:
				instantiatedZombie = m_pool.Spawn(m_ZombieTankPrefab.transform, position, rotation, transform).gameObject;
				break;

			case ZombieType.JUMPER:
				instantiatedZombie = m_pool.Spawn(m_ZombieJumperPrefab.transform, position, rotation, transform).gameObject;
				break;
			
		}

		// NONE or an unlisted type leaves the result null, so nothing is tracked.
		if (instantiatedZombie != null) {
			activeZombies.Add(instantiatedZombie);
		}

		return instantiatedZombie;
	}

	public void ZombieDied(GameObject obj) {
		if (activeZombies.Contains(obj)) {
			activeZombies.Remove(obj);
		}
	}

	public override void Recycle(GameObject go) {
		m_pool.Despawn(go.transform);
	}

	public void KillRemainingZombies() {
		StartCoroutine(ZombieKillRoutine());
	}

	IEnumerator ZombieKillRoutine() {
		var totalDuration = 1f;
		// Splits one second evenly: with 4 zombies each step waits 0.25 s; with none the loop
		// below never runs.
		var stepDur = totalDuration / activeZombies.Count;
		var currIdx = 0;
		var count = activeZombies.Count;
		while (currIdx < count) {
			// Targets the first entry rather than currIdx, and the step count was fixed from the
			// list size before the loop.
			activeZombies[0].GetComponent<Zombie>().Dead(true);
			yield return new WaitForSeconds(stepDur);
			currIdx++;
		}
	}
}

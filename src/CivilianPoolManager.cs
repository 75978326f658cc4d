/*
 * Spawns and despawns one civilian prefab through the inherited LSPool, parenting each spawn under
 * this manager; Awake publishes the singleton Instance.
 */
using UnityEngine;

public class CivilianPoolManager : PoolManager {
	[SerializeField]
	private GameObject m_CivilianPrefab;

	private static CivilianPoolManager instance;
	public static CivilianPoolManager Instance { get { return instance; } }


	private void Awake() {
		instance = this;
	}

	public override GameObject Instantiate(Vector3 position, Quaternion rotation) {
		return m_pool.Spawn(m_CivilianPrefab.transform, position, rotation, transform).gameObject;
	}

	public override void Recycle(GameObject go) {
		m_pool.Despawn(go.transform);
	}
}

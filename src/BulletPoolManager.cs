/*
 * Spawns projectile prefabs from a shared LSPool by BulletType, and despawns them back into that
 * pool. Awake stores the singleton, so Instance is null until this component has awoken, and a
 * later Awake replaces it.
 */
using UnityEngine;

public class BulletPoolManager : PoolManager {
	[SerializeField]
	private GameObject m_25MMPrefab;
	[SerializeField]
	private GameObject m_45MMPrefab;
	[SerializeField]
	private GameObject m_HellFireMissilePrefab;
	[SerializeField]
	private GameObject m_MiniClusterBombPrefab;
	[SerializeField]
	private GameObject m_RadiusColliderPrefab;

	public enum BulletType {
		NONE,
		_25MM,
		_45MM,
		HELL_FIRE_MISSILE,
		MINI_CLUSTER_BOMB,
		RADIUS_COLLIDER
	}

	private static BulletPoolManager instance;
	public static BulletPoolManager Instance { get { return instance; } }



	private void Awake() {
		instance = this;
	}

	/// <summary>
	/// Adds a typed overload beside the base Instantiate; NONE or any value not listed falls
	/// through to return null without spawning.
	/// </summary>
	public GameObject Instantiate(BulletType bulletType, Vector3 position, Quaternion rotation) {

		switch (bulletType){
			// Every case parents the spawned object under this manager's transform.
			case BulletType._25MM:
				return m_pool.Spawn(m_25MMPrefab.transform, position, rotation, transform).gameObject;


			case BulletType._45MM:
				return m_pool.Spawn(m_45MMPrefab.transform, position, rotation, transform).gameObject;


			case BulletType.HELL_FIRE_MISSILE:
				return m_pool.Spawn(m_HellFireMissilePrefab.transform, position, rotation, transform).gameObject;

			case BulletType.MINI_CLUSTER_BOMB:
				return m_pool.Spawn(m_MiniClusterBombPrefab.transform, position, rotation, transform).gameObject;

			case BulletType.RADIUS_COLLIDER:
				return m_pool.Spawn(m_RadiusColliderPrefab.transform, position, rotation, transform).gameObject;
		}

		return null;
	}

	public override void Recycle(GameObject go) {
		m_pool.Despawn(go.transform);
	}
}

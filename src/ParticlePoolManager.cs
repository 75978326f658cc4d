/*
 * Maps each ParticleType to a serialized prefab and spawns it from the inherited m_pool, parented
 * under this object's transform. The most recently awakened instance is exposed as a static
 * singleton. Recycle stops and clears the effect's particle systems before despawning it back to
 * the pool.
 */
using UnityEngine;

public class ParticlePoolManager : PoolManager 
{
    private static ParticlePoolManager instance;
    public static ParticlePoolManager Instance
    {
        get { return ParticlePoolManager.instance; }
    }

    public enum ParticleType
    {
        SM_EXPLOSION,
        MD_EXPLOSION,
        LG_EXPLOSION,
        Z_DEATH_FX,
        C_DEATH_FX
    }

    [SerializeField]
    private GameObject m_30mmExplosionPrefab;

    [SerializeField]
    private GameObject m_50mmExplosionPrefab;

    [SerializeField]
    private GameObject m_MissileExplosionPrefab;

    [SerializeField]
	private GameObject m_ZombieDeathFXPrefab;

	[SerializeField]
	private GameObject m_CiviDeathFXPrefab;

    private void Awake()
    {
        // ParticleFactory dereferences Instance, so it must not be called before this Awake has
        // run.
        instance = this;
    }

    public GameObject Instantiate(ParticleType particleType, Vector3 position, Quaternion rotation)
    {
        switch (particleType)
        {
            case ParticleType.SM_EXPLOSION:
                return m_pool.Spawn(m_30mmExplosionPrefab.transform, position, rotation, transform).gameObject;
			case ParticleType.MD_EXPLOSION:
				return m_pool.Spawn(m_50mmExplosionPrefab.transform, position, rotation, transform).gameObject;
			case ParticleType.LG_EXPLOSION:
				return m_pool.Spawn(m_MissileExplosionPrefab.transform, position, rotation, transform).gameObject;
			case ParticleType.Z_DEATH_FX:
				return m_pool.Spawn(m_ZombieDeathFXPrefab.transform,position,rotation,transform).gameObject;
			case ParticleType.C_DEATH_FX:
				return m_pool.Spawn(m_CiviDeathFXPrefab.transform,position,rotation,transform).gameObject;
        }

        // Reached only for a value outside the five enum cases, such as an out-of-range integer
        // cast to ParticleType.
        return null;
    }

    public override void Recycle(GameObject go)
    {
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            // Stop(true) also stops the children, and the loop then clears and stops each system,
            // root included, so a despawned effect keeps no live particles when it is reused.
            ps.Stop(true);
        }

        ParticleSystem[] childrenPS = go.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem cPS in childrenPS)
        {
            cPS.Clear();
            cPS.Stop();
        }

        m_pool.Despawn(go.transform);
    }
}

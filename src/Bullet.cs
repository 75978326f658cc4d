/*
 * A pooled projectile that flies straight at TargetPosition at a fixed speed. It detonates on a
 * collision, on touching a soldier-layer trigger, or after eight seconds. Detonating plays a sound
 * at the camera, spawns a short-lived RADIUS_COLLIDER from BulletPoolManager carrying this
 * bullet's damage settings, emits particles and recycles the bullet. Subclasses can override the
 * spawn reset, the movement and the detonation.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public ParticlePoolManager.ParticleType particleType;
    public AudioClip soundExplosion;
    [SerializeField] private GameObject bulletColliderPrefab;
    protected Vector3 targetPosition;
    protected float speed;
    protected Vector3 velocity = Vector3.zero;
    [SerializeField] private int damage = 1;
    [SerializeField] private float DamageEffectiveRadius = 1f;
    [SerializeField] private float damageRadius = 5f;
    protected float timeAlive = 8f;
    private Rigidbody rigid;
    private bool hasCollided;

    public Vector3 TargetPosition
    {
        set { targetPosition = value; }
    }

    public float Speed
    {
        set { speed = value; }
    }

    public int Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    protected virtual void OnSpawned()
    {
        // Reset on each spawn because pooled bullets are reused; setting hasCollided to false
        // re-arms the Stay handlers.
        timeAlive = 8f;
        rigid = GetComponent<Rigidbody>();
        hasCollided = false;
    }

    protected virtual void FixedUpdate()
    {
        UpdateVelocity();

        timeAlive -= Time.deltaTime;
        if (timeAlive <= 0f)
        {
            Dead();
        }
    }

    protected virtual void UpdateVelocity()
    {
        Vector3 dir = targetPosition - transform.position;
        // Within about 0.71 units (0.5 squared) the bullet halts and waits for a collision or the
        // timeout.
        if (dir.sqrMagnitude <= 0.5f)
        {
            rigid.velocity = Vector3.zero;
            return;
        }

        dir.Normalize();
        rigid.velocity = dir * speed;
    }

    protected virtual void OnCollisionEnter(Collision col)
    {
        Dead();
    }

    void OnCollisionStay(Collision col)
    {
        if (!hasCollided)
        {
            Dead();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only triggers on the zombie or civilian layer detonate it; others are passed through.
        if (other.gameObject.layer == (int)Layer.SOLDIERS ||
            other.gameObject.layer == (int)Layer.SOLDIER_SELECTED)
        {
            Dead();
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == (int)Layer.SOLDIERS ||
            other.gameObject.layer == (int)Layer.SOLDIER_SELECTED)
        {
            if (!hasCollided)
            {
                Dead();
            }
        }
    }

    protected virtual void Dead()
    {
        // The sound is placed at the camera with a low spatialBlend, so it plays mostly
        // non-positionally wherever the blast happens.
        if (soundExplosion && Camera.main != null)
        {
            AudioSource src = LSPool.instance.SpawnAudio(soundExplosion, Camera.main.transform.position,
                null, Random.Range(0.8f, 1.1f), 1f);
            if (src != null)
            {
                src.spatialBlend = 0.1f;
            }
        }

        GameObject go = BulletPoolManager.Instance
            .Instantiate(BulletPoolManager.BulletType.RADIUS_COLLIDER,
                transform.position, Quaternion.identity);

        if (go != null)
        {
            // The sphere's radius and the falloff radius get the same value, and
            // DamageEffectiveRadius is passed on as the fraction BulletCollider uses for full
            // damage.
            go.GetComponent<SphereCollider>().radius = damageRadius;
            go.GetComponent<BulletCollider>().damageRadius = damageRadius;
            go.GetComponent<BulletCollider>().damage = damage;
            go.GetComponent<BulletCollider>().damageEffective = DamageEffectiveRadius;
        }

        ParticleFactory.CreateParticles(transform.position, Quaternion.identity, particleType);
        BulletPoolManager.Instance.Recycle(gameObject);
        // Set after recycling. The Stay handlers check this flag, but OnCollisionEnter does not.
        hasCollided = true;
    }
}

/*
 * A brief area-damage sphere left by a detonating Bullet. For a quarter second, each zombie or
 * civilian that enters it takes damage scaled by distance, and then it returns to
 * BulletPoolManager.
 */
using UnityEngine;

public class BulletCollider : MonoBehaviour
{
    public int damage;
    public float damageRadius;
    private float currentTimer;
    public float damageEffective = 1f;
    private float timeAlive = 0.25f;

    void OnEnable()
    {
        // Restarted on enable so that a reused collider gets its full lifetime.
        currentTimer = 0f;
    }

    void Update()
    {
        currentTimer += Time.deltaTime;
        if (currentTimer >= timeAlive)
        {
            BulletPoolManager.Instance.Recycle(gameObject);
            currentTimer = 0f;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Zombie") || col.CompareTag("Civilian"))
        {
            float dist = Vector3.Distance(transform.position, col.transform.position);

            // Full damage inside damageEffective * damageRadius, then linear falloff to the edge. With
            // radius 5 and effective 0.5 the gap is 2.5, so a target 4 away gets (5-4)/(5-2.5) = 0.4,
            // and damage 10 deals 4.
            float effectiveGap = damageEffective * damageRadius;
            float leftover = 1f;
            if (dist > effectiveGap)
            {
                leftover = (damageRadius - dist) / (damageRadius - effectiveGap);
            }

            CharacterNavAgent cna = col.gameObject.GetComponent<CharacterNavAgent>();
            // The cast truncates, and the floor below gives at least 1. So a target at the edge,
            // or beyond the radius where leftover goes negative, still takes 1 damage.
            int dmg = (int)(damage * leftover);

            if (dmg <= 0) { dmg = 1; }

            if (cna != null)
            {
                cna.HasCollidedWithBullet(dmg);
            }
        }
    }
}

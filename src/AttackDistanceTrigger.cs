/*
 * Starts an attack by the parent character when this trigger meets the opposing tag: a civilian
 * makes a parent Zombie attack, and a zombie makes a parent Civilian attack.
 */
using UnityEngine;

public class AttackDistanceTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Civilian"))
        {
            Zombie zombie = transform.parent
                .gameObject.GetComponent<Zombie>();

            // GetComponent gives null when the parent is not a Zombie, so the attack call is
            // skipped for parents of the other kind.
            if (zombie != null)
                zombie.EnterAttack();
        }
        else if (collider.CompareTag("Zombie"))
        {
            Civilian civi = transform.parent
                .gameObject.GetComponent<Civilian>();

            if (civi != null)
                civi.EnterAttack();
        }
    }
}

/*
 * When a Civilian- or Zombie-tagged collider enters, deals the living attacker's HitDamage to that
 * collider's CharacterNavAgent.
 */
using UnityEngine;

public class AttackCollider : MonoBehaviour
{
    public ZombiePoolManager.ZombieType type;
    private CharacterNavAgent victimChar;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Civilian") || collider.CompareTag("Zombie"))
        {
            // The attacker is read from the parent object, so this trigger must be on a child of
            // the character.
            CharacterNavAgent attackerChar = transform.parent.gameObject.GetComponent<CharacterNavAgent>();
            if (attackerChar.IsAlive)
            {
                CharacterNavAgent victimChar = collider.gameObject.GetComponent<CharacterNavAgent>();
                if (victimChar != null)
                    victimChar.TakeDamage(attackerChar, attackerChar.HitDamage);
            }
        }
    }
}

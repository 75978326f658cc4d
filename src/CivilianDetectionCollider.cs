/*
 * Sits on a child of a zombie. When a Civilian-tagged collider enters or stays in the trigger, the
 * parent Zombie chases it unless it is already attacking. EnterChase may still refuse if the
 * zombie's current destination is nearer.
 */
using UnityEngine;

public class CivilianDetectionCollider : MonoBehaviour {

    private void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("Civilian")) {
            Civilian civilian = collider.gameObject.GetComponent<Civilian>();
            Zombie attacker = transform.parent.gameObject.GetComponent<Zombie>();
            if (attacker != null && !attacker.IsAttacking && civilian != null) {
                attacker.EnterChase(civilian.gameObject);
            }
        }
    }

    private void OnTriggerStay(Collider collider) {
        if (collider.CompareTag("Civilian")) {
            Civilian civilian = collider.gameObject.GetComponent<Civilian>();
            Zombie attacker = transform.parent.gameObject.GetComponent<Zombie>();
            if (attacker != null && !attacker.IsAttacking && civilian != null) {
                attacker.EnterChase(civilian.gameObject);
            }

            //Check if civi is a god and should chase zombies
            if (civilian != null && !civilian.IsAttacking && attacker != null && Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL) {
                if (Vector3.Distance(attacker.transform.position, civilian.transform.position) < 4)
                {
                    civilian.EnterChase(attacker.gameObject);
                }
            }
        }
    }
}

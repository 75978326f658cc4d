/*
 * While a soldier or selected-soldier collider stays inside this trigger, sets its
 * CharacterNavAgent's reached-bunker flag, if it has that component.
 */
using UnityEngine;

public class BunkerEndDetector : MonoBehaviour
{
    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.layer == (int)Layer.SOLDIERS || other.gameObject.layer == (int)Layer.SOLDIER_SELECTED)
        {
            CharacterNavAgent cna = other.GetComponent<CharacterNavAgent>();
            if(cna != null)
            {
                cna.hasReachedBunker = true;

            }
        }
    }
}

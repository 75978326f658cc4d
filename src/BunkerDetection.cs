/*
 * Sizes this trigger box from the radar-marker upgrade at start; in bunker-defence mode, a zombie
 * entering shows its warning signal, and the first one counted adds a HUD warning and sound.
 */
using UnityEngine;

public class BunkerDetection : MonoBehaviour
{

    #region member variables

    [SerializeField] private AudioClip soundZombieWithinProximity;
    [SerializeField] private Vector3 expandedSize = new Vector3(15000, 9198.3f, 10000);

    #endregion member variables

    #region monobehaviour callbacks

    void Start()
    {
        bool isRadarMarkerUnlocked = ZombieSaveManager.Instance.GetBool(BunkerUpgrade.eUpgradeType.RADAR_MARKER.ToString() + "IsUnlocked");
        if(isRadarMarkerUnlocked)
        {
            // An unlocked radar widens the box to expandedSize; otherwise the fixed smaller
            // footprint below is used.
            gameObject.GetComponent<BoxCollider>().size = expandedSize;
        }
        else
        {
            gameObject.GetComponent<BoxCollider>().size = new Vector3(4330, 9198.3f, 3993);
        }

    }

    void OnTriggerEnter(Collider col)
    {
        
        // Proximity warnings apply only in bunker defence mode.
        if(col.gameObject.CompareTag(Tags.ZOMBIE) && Gameplay.Instance.GameMode == Gameplay.eGameMode.BUNKER_DEFENSE)
        {
            col.gameObject.GetComponent<Zombie>().DisplayWarningSignal();
     
            // The HUD warning and sound fire only while the shared proximity count is exactly one,
            // so later arrivals add no repeat alert.
            if(ZombieData.Instance.ZombiesWithInBunkerProximity == 1)
            {
                Gameplay.Instance.EnableZombieWarning(true);
                if(soundZombieWithinProximity && Camera.main != null)
                {
                    // Spawned at the main camera with pitch between 0.9 and 1.1; the low spatial
                    // blend keeps it mostly 2D.
                    AudioSource src = LSPool.instance.SpawnAudio(soundZombieWithinProximity, Camera.main.transform.position, null, Random.Range(0.9f, 1.1f), 0.25f);
                    src.spatialBlend = 0.1f;
                }
            }
                       
        }
    }

    #endregion monobehaviour callbacks
}

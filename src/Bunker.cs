/*
 * On wake, hides the insta-clear target when its upgrade is locked by destroying the child named
 * InstaKillTarget.
 */
using UnityEngine;

public class Bunker : MonoBehaviour
{

    #region member variables

    [SerializeField] private GameObject instaClearTarget;

    #endregion member variables

    #region monobehavious callbacks

    void Awake()
    {
        // The save key is the upgrade enum's name followed by IsUnlocked.
        bool isInstaClearUnlocked = ZombieSaveManager.Instance.GetBool(BunkerUpgrade.eUpgradeType.INSTA_CLEAR.ToString() + "IsUnlocked");
        if(!isInstaClearUnlocked)
        {
            Destroy(gameObject.transform.FindChild("InstaKillTarget").gameObject);
        }
    }
        
    #endregion monobehaviour callbacks
}

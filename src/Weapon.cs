/*
 * Base magazine weapon whose stats come from saved upgrade levels, looked up in the UpgradeData
 * tier tables. Fire spawns a bullet once the per-shot delay has run out and counts shots. On an
 * empty magazine it blocks firing and schedules OnFinishReloading after reloadTime. Update counts
 * down both the shot delay and the reload time, and the crosshair animation speed is set so each
 * animation spans the delay or reload it shows. Subclasses override Awake, Update and Fire and
 * rely on the protected fields shared here.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public AudioClip soundFired;
    [SerializeField]
    protected WeaponType weaponType;
    [SerializeField]
    protected SpriteAnimationManager crosshairAnimaton;

    private float reloadTime = 1f;
    private int magSize;
    protected float delayPerShot = 0.3f;
    protected float shotSpeed = 200f; 

    private float currentReloadTime;
    private int currentShot;
    protected float currentDelayPerShot;
    protected bool canShoot = true;

    private float baseSpeed = 1f;
    private float hellFireReloadSpeedRatio = 1.1f;

    protected virtual void Awake()
    {
        // Each saved level is an index into the tier list of the matching stat, with keys built
        // from the enum name, such as L_CAL_GUN plus ClipLevel. S_CAL_GUN sets no magazine size or
        // reload time here.
        switch (weaponType)
        {
            case WeaponType.S_CAL_GUN:
                int fireIndex = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "FireRateLevel");
                int speedIndexS = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "SpeedLevel");

                delayPerShot = UpgradeData.TierData[weaponType.ToString() + "FireRate"][fireIndex].tierStat;
                shotSpeed = UpgradeData.TierData[weaponType.ToString() + "Speed"][speedIndexS].tierStat;
                break;
            case WeaponType.L_CAL_GUN:
                int clipIndex = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "ClipLevel");
                int reloadIndex = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "ReloadLevel");
                int fireIndexL = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "FireRateLevel");
                int speedIndexL = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "SpeedLevel");

                // The tier value is truncated to a whole number of shots.
                magSize = (int)UpgradeData.TierData[weaponType.ToString() + "Clip"][clipIndex].tierStat;
                reloadTime = UpgradeData.TierData[weaponType.ToString() + "Reload"][reloadIndex].tierStat;
                delayPerShot = UpgradeData.TierData[weaponType.ToString() + "FireRate"][fireIndexL].tierStat;
                shotSpeed = UpgradeData.TierData[weaponType.ToString() + "Speed"][speedIndexL].tierStat;
                break;
            case WeaponType.HELL_FIRE_MISSILE:
                int clipIndexH = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "ClipLevel");
                int reloadIndexH = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "ReloadLevel");
                int fireIndexH = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "FireRateLevel");
                int speedIndexH = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "SpeedLevel");

                magSize = (int)UpgradeData.TierData[weaponType.ToString() + "Clip"][clipIndexH].tierStat;
                reloadTime = UpgradeData.TierData[weaponType.ToString() + "Reload"][reloadIndexH].tierStat;
                delayPerShot = UpgradeData.TierData[weaponType.ToString() + "FireRate"][fireIndexH].tierStat;
                shotSpeed = UpgradeData.TierData[weaponType.ToString() + "Speed"][speedIndexH].tierStat;
                break;
        }
    }

    protected virtual void Start()
    {
        crosshairAnimaton.SetAnimation("Static");
    }

    protected virtual void Update()
    {
        currentDelayPerShot -= Time.deltaTime; 

        if(!canShoot)
            currentReloadTime -= Time.deltaTime;
    }

    public virtual void Fire(Vector3 position, Quaternion rotation, Vector3 targetPositon)
    {
        if (!canShoot) return;

        // Update keeps subtracting frame time, so the delay must have dropped below zero, not
        // merely reached it.
        if (currentDelayPerShot < 0)
        {
            // LastShot plays for the shot that empties the magazine. With magSize 5, currentShot 4
            // is the fifth and final shot.
            if (currentShot == magSize - 1)
            {
                crosshairAnimaton.SetAnimation("LastShot");
            }
            else
            {
                crosshairAnimaton.SetAnimation("Shoot");
            }

            if(soundFired)
            {
                LSPool.instance.SpawnAudio(soundFired, position, null, Random.Range(.8f, 1.1f));
            }

            // Only the large-caliber gun and the missile create bullets here. S_CAL_GUN gets only
            // the sound and the animation.
            switch (weaponType)
            {
                case WeaponType.L_CAL_GUN:
                    BulletFactory.Create(BulletPoolManager.BulletType._45MM, position, rotation, targetPositon, shotSpeed);
                    break;
                case WeaponType.HELL_FIRE_MISSILE:
                    BulletFactory.Create(BulletPoolManager.BulletType.HELL_FIRE_MISSILE, position, rotation, targetPositon, shotSpeed);
                    break;
            }
            
            currentShot++;
            
            if (currentShot >= magSize)
            {
                crosshairAnimaton.SetAnimation("CoolDown");
                currentReloadTime = reloadTime;
                crosshairAnimaton.Speed = 1f / reloadTime;
                canShoot = false;
                // Called by name, so renaming OnFinishReloading stops reloads from finishing.
                Invoke("OnFinishReloading", reloadTime);
                
            }
            else
            {
                crosshairAnimaton.Speed = 1f / delayPerShot;
            }
            currentDelayPerShot = delayPerShot; 
        }
    }

    private void OnFinishReloading()
    {
        canShoot = true;
        currentShot = 0;
        // Zero here lets the next shot go out once one more Update pushes the delay below zero.
        currentDelayPerShot = 0f;  
    }

    public void EnableCrosshair(bool enable)
    {
        crosshairAnimaton.gameObject.SetActive(enable);
        if (!canShoot)
        {
            crosshairAnimaton.SetAnimation("CoolDown", true);
            // Uses the reload time still left, so the cooldown animation ends with the reload.
            // With 0.5 s left, the speed is 2.
            crosshairAnimaton.Speed = 1f / currentReloadTime;
        }
        else
        {
            crosshairAnimaton.SetAnimation("Static", true);
        }
    }

    /// <summary>
    /// Member names form part of the save and tier keys, so renaming one changes which data is
    /// read.
    /// </summary>
    public enum WeaponType
    {
        S_CAL_GUN,
        L_CAL_GUN,
        HELL_FIRE_MISSILE
    }
}

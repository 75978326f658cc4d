/*
 * A rapid-fire weapon limited by heat. Each Fire call adds the frame's time to currentTemperature,
 * and reaching overHeatTimer blocks shooting until Update has cooled it back to zero.
 */
using UnityEngine;

public class SmallCalWeapon : Weapon 
{
    private float currentTemperature;
    [SerializeField]
    private float overHeatTimer = 2;
    private float overheatSpeedRation = 0.42f;
    private float cooldownOverHeatSpeed = 0.9f;

    private bool pressingFireBtn;

    protected override void Awake()
    {
        base.Awake();

        int tierIndex = ZombieSaveManager.Instance.GetInt(weaponType.ToString() + "CoolDownLevel");
        // The cooldown tier replaces the serialized overHeatTimer, so that value is the number of
        // seconds of continuous fire allowed before overheating.
        overHeatTimer = UpgradeData.TierData[weaponType.ToString() + "CoolDown"][tierIndex].tierStat;
    }

    protected override void Update()
    {
        base.Update();

        //Temp Cooling
        if (!pressingFireBtn || !canShoot)
        {
            currentTemperature -= Time.deltaTime;
            if (canShoot)
            {
                crosshairAnimaton.Speed = -1f / overHeatTimer;
            }

            if (currentTemperature <= 0f)
            {
                currentTemperature = 0f;
                crosshairAnimaton.SetAnimation("Static");
                canShoot = true;
            }
        }

        // Cleared every frame, so cooling resumes on any frame in which Fire was not called since
        // the previous Update.
        pressingFireBtn = false;
    }

    public override void Fire(Vector3 position, Quaternion rotation, Vector3 targetPositon)
    {
        pressingFireBtn = true;
        if (!canShoot) return;

        float curSpeed = overheatSpeedRation;
        crosshairAnimaton.SetAnimation("Fire");

        //Temp Rising
        currentTemperature += Time.deltaTime;
        if (currentTemperature >= overHeatTimer)
        {
            currentTemperature = overHeatTimer;

            canShoot = false;
            crosshairAnimaton.SetAnimation("CoolDown");
            curSpeed = cooldownOverHeatSpeed;
        }
        // With overHeatTimer 2, two seconds of firing overheat the gun and cooling at one unit per
        // second takes two more. A speed of 0.5 makes the crosshair animation span that time.
        crosshairAnimaton.Speed = 1f / overHeatTimer;

        if (currentDelayPerShot > 0) return;

        // Scatters each bullet by up to 2 units on x and z around the aimed point.
        targetPositon.x += Random.Range(-2f, 2f);
        targetPositon.z += Random.Range(-2f, 2f);

        BulletFactory.Create(BulletPoolManager.BulletType._25MM, position, rotation, targetPositon, shotSpeed);
        if (soundFired)
        {
            LSPool.instance.SpawnAudio(soundFired, position, null, Random.Range(.8f, 1.1f));
        }
        currentDelayPerShot = delayPerShot;
    }
}

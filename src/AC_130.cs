/*
 * Flies the object in a circle around a pivot, banks it toward the centre, aims the turret where
 * the main camera looks, and fires the weapon that matches the current gameplay fire state. Fire
 * runs on each InputManager single tap, which is subscribed only while the component is enabled,
 * and on every frame that Z is held. A shot needs a fire state other than WIDE, a game that is not
 * over, a saved unlock flag for that weapon, and a camera ray that hits Terrain. UpdateCrosshair
 * swaps which weapon's crosshair is shown when the fire state changes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AC_130 : MonoBehaviour
{

    [SerializeField]
    private Vector3 pivotPosition;

    [SerializeField]
    private GameObject turret;

    // weapons
    [SerializeField]
    private Weapon[] weapons;

    // flying around
    [SerializeField]
    float flyingRadius = 1.0f;

    [SerializeField]
    float speed = 5.0f;

    private float angle = 0.0f;

    private void OnEnable()
    {
        EnableShooting(true);
    }

    private void OnDisable()
    {
        EnableShooting(false);
    }

    public void EnableShooting(bool val)
    {
        if (val)
        {
            InputManager.SingleTapEvent += OnSingleTapEvent;
        }
        else
        {
            InputManager.SingleTapEvent -= OnSingleTapEvent;
        }
    }

    void OnSingleTapEvent()
    {
        Fire();
    }

    // Update is called once per frame
    void Update()
    {
        angle += speed * Time.deltaTime;
        // The angle is in radians and the height stays at the pivot's y; for example, at angle 0
        // the position is pivot plus (flyingRadius, 0, 0).
        transform.position = pivotPosition + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * flyingRadius;
        // Negating the position points toward the world origin, which is the circle's centre only
        // when the pivot's x and z are zero.
        Vector3 lookP = -transform.position;
        lookP.Normalize();
        // The 90 degree turn about up puts the side toward the centre, and the next line adds a
        // -45 degree roll to bank the object.
        transform.rotation = Quaternion.LookRotation(lookP, Vector3.up) * Quaternion.AngleAxis(90.0f, Vector3.up);
        transform.rotation *= Quaternion.AngleAxis(-45.0f, Vector3.forward);

        turret.transform.LookAt(Camera.main.transform.position + Camera.main.transform.forward * (pivotPosition.y + 5.0f));

        if (Input.GetKey(KeyCode.Z))
        {
            Fire();
        }
    }

    void Fire()
    {
        if (Gameplay.Instance.CurrentFireState == Gameplay.State.WIDE || Gameplay.Instance.IsGameOver)
            return;

        // Fire states map to weapon slots offset by one, so state 1 uses weapons[0].
        int weaponIndex = (int)Gameplay.Instance.CurrentFireState - 1;

        if (!ZombieSaveManager.Instance.GetBool(ZombieUtils.ConvertGameplayStateToWeaponType(Gameplay.Instance.CurrentFireState) + "Unlocked", false))
            return;

        RaycastHit hit;
        hit = new RaycastHit();
        // The ray is 1000 units long and checks only the Terrain layer; a miss fires nothing.
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 1000, 1 << LayerMask.NameToLayer("Terrain")))
        {
            weapons[weaponIndex].Fire(turret.transform.position, turret.transform.rotation, hit.point - new Vector3(0, 1, 0));
        }
    }

    public void UpdateCrosshair(Gameplay.State prevState, Gameplay.State currentState)
    {
        // An index of -1 means state 0, which has no weapon and no crosshair to toggle.
        int weaponIndex = (int)prevState - 1;
        // disable prev crosshair
        if (weaponIndex != -1)
        {
            weapons[weaponIndex].EnableCrosshair(false);
        }
        // enable new crosshair
        weaponIndex = (int)currentState - 1;
        if (weaponIndex != -1)
        {
            weapons[weaponIndex].EnableCrosshair(true);
        }
    }
}

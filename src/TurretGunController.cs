/*
 * Turret gun that adds four weapon components and picks one at random. Each frame it calls Fire,
 * with firing set only while targetPlayer is non-null, and refills the weapon when its ammo reads
 * zero. The chosen weapon's name is shown on weaponName.
 */
using System;
using UnityEngine;
using TMPro;

public class TurretGunController : MonoBehaviour
{
    public PlayerController targetPlayer;
    public Transform firePoint;
    private bool isFiring;
    private MachineGun machineGun;
    private Shotgun shotgun;
    private Railgun railgun;
    private MiniGun minigun;
    public Weapon weapon;
    private Weapon [] weapons;
    public TextMeshProUGUI weaponName;

    // Start is called before the first frame update
    void Start()
    {
        targetPlayer = null;
        isFiring = false;
        machineGun = gameObject.AddComponent(typeof(MachineGun)) as MachineGun;
        railgun = gameObject.AddComponent(typeof(Railgun)) as Railgun;
        minigun = gameObject.AddComponent(typeof(MiniGun)) as MiniGun;
        shotgun = gameObject.AddComponent(typeof(Shotgun)) as Shotgun;
        weapons = new Weapon[]{ machineGun, shotgun, railgun,minigun };
        // Random.Range with int bounds excludes the upper bound, so 0 to 3 covers all four weapons
        // equally.
        weapon = weapons[UnityEngine.Random.Range(0, 4)];
        weapon.setBulletColor(new Color(1, 0, 0));
        weaponName.text = weapon.getWeaponName().ToString();
        weapon.setWeaponOwner("Turret");
        weapon.setWeaponOwnerObject(this.gameObject);
        // Levels are set on all four components, though only the chosen one is fired.
        machineGun.setWeaponUpgradeLevel(2);
        shotgun.setWeaponUpgradeLevel(2);
        railgun.setWeaponUpgradeLevel(1);
        minigun.setWeaponUpgradeLevel(1);
    }

    // Update is called once per frame
    void Update()
    {
        if (targetPlayer != null)
        {
            // Only feeds the debug ray, drawn along the turret's forward for the distance to the
            // target.
            Vector3 fwd = transform.TransformDirection(Vector3.forward) * Vector3.Distance(firePoint.position, targetPlayer.transform.position);
            Debug.DrawRay(firePoint.position, fwd, Color.red);
            // The turret turns only toward a target below its own height. A target at or above it
            // keeps the current aim while firing continues.
            if (transform.position.y - targetPlayer.transform.position.y > 0)
            {
                transform.LookAt(targetPlayer.transform.position);
            }

            isFiring = true;
            
        }
        else
        {
            isFiring = false; ;
        }
        weapon.Fire(isFiring, firePoint, transform.rotation);
        // Refilling on zero keeps a turret from running dry.
        if (weapon.getCurrentAmmo() == 0)
        {
            weapon.setCurrentAmmo(weapon.getMaxAmmo());
        }
    }
}

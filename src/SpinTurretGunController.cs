/*
 * Adds a MachineGun to this object, configured for red bullets, a slower cadence and level 2 fire,
 * and fires it every frame.
 */
using UnityEngine;

public class SpinTurretGunController : MonoBehaviour
{
    public Weapon machineGun;
    public Transform firePoint;
    public float timeModifier = 1.25f;

    // Start is called before the first frame update
    void Start()
    {
        machineGun = gameObject.AddComponent(typeof(MachineGun)) as MachineGun;
        machineGun.setBulletColor(new Color(1, 0, 0));
        // Stretches the cooldown: at level 2, 0.4 / 2 × 1.25 gives 0.25 s between shots.
        machineGun.setTimeBetweenShotsModifier(timeModifier);
        machineGun.setWeaponOwner("SpinTurret");
        machineGun.setWeaponOwnerObject(this.gameObject);
        machineGun.setWeaponUpgradeLevel(2);
    }

    // Update is called once per frame
    void Update()
    {
        machineGun.Fire(true, this.firePoint.transform, this.transform.rotation);
        // Ammo is topped back up to max whenever it reads zero.
        if(machineGun.getCurrentAmmo() == 0)
        {
            machineGun.setCurrentAmmo(machineGun.getMaxAmmo());
        }
    }
}

using UnityEngine;
using TMPro;

// this class updates the boss' weapons stats and description
public class BotGunController : MonoBehaviour
{
    // firepoint of the boss bot
    public Transform firePoint;
    // player reference
    public PlayerController targetPlayer;

    // array of weapon objects to allow for indexed selection
    private Weapon[] weapons;
    // state of firing and respective weapons that will be attatched when spawned
    public Weapon activeWeapon;
    private Weapon machineGun;
    private Shotgun shotgun;
    private Railgun railgun;
    private Airstrike airstrike;
    private bool isFiring;
    // indexing flag which is provided from the object spawner
    // -1 represents a random weapon
    public int weaponIndex;
    // weapon text ui element
    public TextMeshProUGUI weaponNameText;

    private GameController gameController;

    // Awake is called when this object is instantiated
    void Awake()
    {
        this.gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        this.targetPlayer = null;
        this.isFiring = false;
        // All four weapons are added as components, though only one becomes active.
        this.machineGun = this.gameObject.AddComponent(typeof(MachineGun)) as MachineGun;
        this.shotgun = this.gameObject.AddComponent(typeof(Shotgun)) as Shotgun;
        this.railgun = this.gameObject.AddComponent(typeof(Railgun)) as Railgun;
        this.airstrike = this.gameObject.AddComponent(typeof(Airstrike)) as Airstrike;
        this.weapons = new Weapon[]{machineGun, shotgun, railgun, airstrike};
        // if the weapon index is -1, set it to a random number, otherwise set it to the indexed prefab
        if(this.weaponIndex == -1){
            // random selection
            this.activeWeapon = this.weapons[Random.Range(0, this.weapons.Length)];
        }
        else{
            this.activeWeapon = weapons[this.weaponIndex];
        }
        // set the weapon color, damage and fire rate modifers, the owner, and weapon upgrade level
        this.activeWeapon.setBulletColor(new Color(1.0f, 0.0f, 0.0f));
        // New bots start at the initial modifiers, not the ramped values given to bots already
        // alive.
        this.activeWeapon.setBulletDamageModifier(this.gameController.initialBotDamageModifier);
        this.activeWeapon.setTimeBetweenShotsModifier(this.gameController.initialBotFireRateModifier);
        this.activeWeapon.setWeaponOwner("Bot");
        this.activeWeapon.setWeaponOwnerObject(this.gameObject);
        // Upgrade levels are set on the weapons regardless of which one is active; airstrike keeps
        // its default.
        this.machineGun.setWeaponUpgradeLevel(2);
        this.shotgun.setWeaponUpgradeLevel(2);
        this.railgun.setWeaponUpgradeLevel(1);
        weaponNameText.text = this.activeWeapon.getWeaponName().ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // if a player is in range, aim at the player's chest and begin firing
        if(targetPlayer != null){
            Vector3 forward = transform.TransformDirection(Vector3.forward) * Vector3.Distance(firePoint.position, targetPlayer.transform.position); 
            Debug.DrawRay(firePoint.position, forward, Color.red);
            // Aims a quarter unit above the player's origin.
            transform.LookAt(new Vector3(targetPlayer.transform.position.x, targetPlayer.transform.position.y + 0.25f, targetPlayer.transform.position.z));
            isFiring = true;
        }
        else{
            isFiring = false;
        }

        // fire the weapon that was attached at spawn
        activeWeapon.Fire(isFiring, firePoint, transform.rotation);

        // reset unlimited ammo
        if(activeWeapon.getCurrentAmmo() == 0){
            // Refilled on empty so bots never run out.
            activeWeapon.setCurrentAmmo(activeWeapon.getMaxAmmo());
        }
    }
}

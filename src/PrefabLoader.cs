/*
 * Loads weapon shot, hazard, pickup and bot prefabs from Resources folders once in Awake and keeps
 * them in public fields. Components such as BotController and EnemyTurretController take them from
 * GameController.loader and Instantiate copies. Because Awake runs before Start, those readers
 * find the fields filled when their own Start runs. Paths are relative to a Resources folder and
 * have no file extension.
 */
using UnityEngine;

// this empty game object is used to preload all prefabs
// this way, in games like Unity Web, prefabs will load without having to reload
// and then have to download again
public class PrefabLoader : MonoBehaviour
{
    // boss bots
    public BotController machineGunBot;
    /// <summary>
    /// Values set in the Inspector for these fields are replaced when Awake runs, so the Resources
    /// paths below decide what each field holds.
    /// </summary>
    public BotController shotgunBot;
    public BotController railgunBot;
    // basic projectiles
    public ClusterController cluster;
    public ClusterBombController clusterBomb;
    public MachineGunShotController bullet;
    public MineController mine;
    public PushBackShotController shield;
    public ProximityMineController proximityMineController;
    public RailgunShotController railgunShot;
    public ShotgunShotController shotgunShot;
    public CannonShotController cannonShot;
    public AirstrikeBeacon airstrikeBeacon;
    public AirstrikeMissle airstrikeMissle;
    // general animations and pick up related game object
    public GenericParticle deathParticle;
    // health pickups
    public ScrapHealth scrapHealth;
    /// <summary>
    /// BotController copies these three stat pickups in its Start.
    /// </summary>
    public BulletDamage bulletDamage;
    public BulletSpeed bulletSpeed;
    public TimeBetweenShots timeBetweenShots;
    public Invincibility invulnerability;
    public WeaponUpgrade weaponUpgrade;

    // Awake is called before all other functions...
    void Awake(){
        // create a prefab reference for the object so it can simply be instantiated and used later
        this.cluster = Resources.Load("Prefabs/bullets/cluster", typeof(ClusterController)) as ClusterController;
        // Loading with a component type returns that component on the prefab's root. A missing
        // path or component gives null through the as cast, which only shows up when something
        // later uses the field.
        this.bullet = Resources.Load("Prefabs/bullets/MachineGunShot", typeof(MachineGunShotController)) as MachineGunShotController;
        this.mine = Resources.Load("Prefabs/bullets/Mine", typeof(MineController)) as MineController;
        this.shield = Resources.Load("Prefabs/bullets/PushBackShot", typeof(PushBackShotController)) as PushBackShotController;
        this.proximityMineController = Resources.Load("Prefabs/Hazards/ProximityMine", typeof(ProximityMineController)) as ProximityMineController;
        this.railgunShot = Resources.Load("Prefabs/bullets/RailGunShot", typeof(RailgunShotController)) as RailgunShotController;
        this.shotgunShot = Resources.Load("Prefabs/bullets/ShotgunShot", typeof(ShotgunShotController)) as ShotgunShotController;
        this.clusterBomb = Resources.Load("Prefabs/bullets/cluster_bomb", typeof(ClusterBombController)) as ClusterBombController;
        this.cannonShot = Resources.Load("Prefabs/bullets/CannonShot", typeof(CannonShotController)) as CannonShotController;
        this.deathParticle = Resources.Load("Prefabs/bullets/GenericParticle", typeof(GenericParticle)) as GenericParticle;
        this.airstrikeBeacon = Resources.Load("Prefabs/bullets/AirstrikeBeacon", typeof(AirstrikeBeacon)) as AirstrikeBeacon;
        this.airstrikeMissle = Resources.Load("Prefabs/bullets/AirstrikeMissile", typeof(AirstrikeMissle)) as AirstrikeMissle;
        // get pickup prefab gameobjects
        this.scrapHealth = (Resources.Load("Prefabs/Pickups/ScrapPickups/ScrapHealth", typeof(GameObject)) as GameObject).GetComponent<ScrapHealth>();
        this.bulletDamage = (Resources.Load("Prefabs/Pickups/StatModifiers/BulletDamage", typeof(GameObject)) as GameObject).GetComponent<BulletDamage>();
        this.bulletSpeed = (Resources.Load("Prefabs/Pickups/StatModifiers/BulletSpeed", typeof(GameObject)) as GameObject).GetComponent<BulletSpeed>();
        this.timeBetweenShots = (Resources.Load("Prefabs/Pickups/StatModifiers/TimeBetweenShots", typeof(GameObject)) as GameObject).GetComponent<TimeBetweenShots>();
        // BotController spawns this one where a bot dies when the player's kill score is a
        // multiple of 3.
        this.weaponUpgrade = (Resources.Load("Prefabs/Pickups/StatModifiers/WeaponPickup", typeof(GameObject)) as GameObject).GetComponent<WeaponUpgrade>();
        this.invulnerability = (Resources.Load("Prefabs/Pickups/MaxHealth/Invulnerability", typeof(GameObject)) as GameObject).GetComponent<Invincibility>();
        // get enemy prefabs
        this.machineGunBot = (Resources.Load("Prefabs/Hazards/Bots/MachineGunBot", typeof(GameObject)) as GameObject).GetComponent<BotController>();
        this.railgunBot = (Resources.Load("Prefabs/Hazards/Bots/RailgunBot", typeof(GameObject)) as GameObject).GetComponent<BotController>();
        this.shotgunBot = (Resources.Load("Prefabs/Hazards/Bots/ShotgunBot", typeof(GameObject)) as GameObject).GetComponent<BotController>();
    }
}

using UnityEngine;

public class AirstrikeBeacon : MonoBehaviour
{
    private float bulletSpeed;

    public Rigidbody rb;
    protected Vector3 rotation;

    //color of the bullet
    protected Material m;
    protected Color bulletColor;

    //determines who the owner is on this beacon
    public string bulletOwner;
    public GameObject bulletOwnerObject;

    //missile
    private AirstrikeMissle airstrikeMissle;

    public int weaponLevel;

    //number of missiles to spawn
    private int missileCount;

    // Start is called before the first frame update
    void Start()
    {
        //find references
        airstrikeMissle = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.airstrikeMissle;
        rb = GetComponent<Rigidbody>();
        
        //Initializing missile starting variables
        m = GetComponent<Renderer>().material;
        m.color = bulletColor;

        // Five missiles per hit; each gets its own random offset around the beacon.
        missileCount = 5;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        //Bullet will be constantly going forwards at a set speed
        rb.velocity = transform.forward * bulletSpeed;
    }

    // When the beacon enters the bounds of another object
    void OnTriggerEnter(Collider other)
    {
        // Destroy enemy if player beacon hits
        if((other.CompareTag("Turret")&& bulletOwner != "Turret") || (other.CompareTag("Bot") && bulletOwner != "Bot") ||
            (other.CompareTag("Player") && bulletOwner != "Player") || other.CompareTag("SpinTurret"))
        {
            //spawns a bunch of missiles to damage the target
            Destroy(gameObject);
            for (int i = 0; i < missileCount; i++)
            {
                // Integer Range excludes the max, so offsets run from -10 to 9 on x and z.
                spawnMissile(Random.Range(-10, 10), Random.Range(-10, 10), other.gameObject);
            }
        }
        // Destroy Bullet if exterior object is hit
        else if (other.CompareTag("UnbreakableWall")||other.CompareTag("Ground"))
        {
            Destroy(gameObject);
        }
        // Destroy Bullet if laser is on
        else if (other.CompareTag("LaserWall") && other.GetComponent<laserWallController>().isOn)
        {
            Destroy(gameObject);
        }
    }

    // Instantiates a missile at the current position with the given offset, with a given target, damage, color, owner and weapon level
    private void spawnMissile(int xOffset, int zOffset, GameObject target)
    {
        //Spawns a missile above the beacon
        AirstrikeMissle airstrikeMissile = Instantiate(airstrikeMissle, new Vector3(transform.position.x + xOffset, transform.position.y + 15, transform.position.z + zOffset), Quaternion.identity);
        airstrikeMissile.setTarget(target);
        airstrikeMissile.setBulletDamage(5);
        airstrikeMissile.setBulletColor(bulletColor);
        airstrikeMissile.setBulletOwner(bulletOwner);
        airstrikeMissile.setBulletOwnerObject(bulletOwnerObject);
        // Level 3 missiles swap their 5 hit damage for the blast in OnDestroy.
        airstrikeMissile.level = weaponLevel;
    }



    //==Basic Get and Set methods for all ==

    //sets speed
    public void setBulletSpeed(float _speed)
    {
        bulletSpeed = _speed;
    }
    //gets zero damage because this is a beacon not the missiles
    public int getBulletDamage()
    {
        // Always zero; the beacon itself deals no damage, only its missiles.
        return 0;
    }

    //sets the color of the beacon
    public void setBulletColor (Color color)
    {
        bulletColor = color;
    }

    //sets the owner of the beacon
    public void setBulletOwner(string owner)
    {
        bulletOwner = owner;
    }

    public void setBulletOwnerObject(GameObject obj)
    {
        bulletOwnerObject = obj;
    }
    public string getBulletOwner()
    {
        return bulletOwner;
    }

}

/*
 * Timed mine. Start fetches the loader's bullet prefab and tints the mine. When the armTime
 * countdown ends, it fires a ring of 12 machine-gun shots that inherit its speed, cluster damage,
 * color and owner, and then destroys itself.
 */
using UnityEngine;

public class MineController : BulletController
{
    private float armTime;

    /// <summary>
    /// Holds the prefab the burst is instantiated from, filled in Start.
    /// </summary>
    private MachineGunShotController cluster;

    private float clusterDamage;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.GetComponent<Rigidbody>();
        cluster = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.bullet;

        m = this.GetComponent<Renderer>().material;
        m.color = bulletColor;

    }

    /// <summary>
    /// The first contact with the player still happens, and later contacts between these two
    /// colliders are ignored.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Physics.IgnoreCollision(collision.collider, this.gameObject.GetComponent<Collider>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        // If setArmTime is never called, armTime stays zero and the mine bursts on its first
        // Update.
        if (armTime > 0)
        {
            armTime -= Time.deltaTime;
        } else
        {
            createSetOfClusters();
            Destroy(this.gameObject);
        }
    }

    public void setArmTime(float armTime)
    {
        this.armTime = armTime;
    }

    private void createClusterShell(float y)
    {

        Transform parentGameObject = this.gameObject.transform;

        Quaternion rotationOffSetRef = Quaternion.Euler(parentGameObject.rotation.x,
            parentGameObject.rotation.y + y,
            parentGameObject.rotation.z);

        Quaternion spawnBulletRotation = parentGameObject.rotation * rotationOffSetRef;

        // Shots spawn 0.5 units above the mine.
        Vector3 spawnPosition = new Vector3(parentGameObject.position.x, parentGameObject.position.y + 0.5f, parentGameObject.position.z);

        MachineGunShotController bullet = Instantiate(cluster, spawnPosition, spawnBulletRotation);

        bullet.setBulletSpeed(this.getBulletSpeed());
        // setBulletDamage truncates, so 7.9 becomes 7.
        bullet.setBulletDamage(clusterDamage);
        bullet.setBulletColor(bulletColor);
        bullet.setBulletOwner(this.bulletOwner);
    }

    private void createSetOfClusters()
    {
        // 12 directions at 30-degree steps cover the full circle.
        createClusterShell(0f);
        createClusterShell(30f);
        createClusterShell(60f);
        createClusterShell(90f);
        createClusterShell(120f);
        createClusterShell(150f);
        createClusterShell(180f);
        createClusterShell(-150f);
        createClusterShell(-120f);
        createClusterShell(-90f);
        createClusterShell(-60f);
        createClusterShell(-30f);
    }


    public void setClusterDamage(float damage)
    {
        this.clusterDamage = damage;
    }

}

/*
 * Proximity mine that bursts into a ring of cluster shots. It detonates when its arm timer runs
 * out, when a player or bot enters its trigger, or when its TurretBoundaryController reports a
 * target. Detonation spawns 18 MachineGunShotController shells around it and destroys the mine.
 */
using UnityEngine;

public class ProximityMineController : BulletController {
    private float armTime;
    public MachineGunShotController cluster;
    public TurretBoundaryController boundary;
    private float clusterSpeed;
    private float clusterDamage;

    // Set in Awake, which runs inside Instantiate, so values the caller sets right after
    // Instantiate are kept.
    void Awake()
    {
        clusterSpeed = 20;
        clusterDamage = 25;
        armTime = 100000;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Player contact only sets off mines that the player does not own, while any bot sets one
        // off.
        if (other.CompareTag("Player"))
        {
            if (getBulletOwner() != "Player")
            {
                armTime = 0;
            }
        }
        else if(other.CompareTag("Bot"))
        {
            armTime = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The same ownership rule applies to targets the boundary reports, so a target in the
        // wider boundary also detonates the mine.
        if (boundary.getTargetedPlayer())
        {
            if (getBulletOwner() != "Player")
            {
                armTime = 0;
            }
        }
        else if (boundary.getTargetedBot())
        {
            armTime = 0;
        }
        if (armTime > 0)
        {
            // The timer drains at 2% of real time. An arm time of 1 lasts 50 seconds, and the
            // default 100000 would last 5,000,000 seconds.
            armTime -= Time.deltaTime * 0.02f;
        }
        else
        {
            createSetOfClusters();
            Destroy(this.gameObject);
        }
    }

    public void setArmTime(float armTime)
    {
        this.armTime = armTime;
    }

    private void createClusterShell(float x, float y)
    {
        Transform m = gameObject.transform;
        Quaternion clusterRoation = Quaternion.Euler(new Vector3(m.rotation.x+x, m.rotation.y+y, m.rotation.z));
        Quaternion rot = m.rotation*clusterRoation;

        // Shells start 0.5 units above the mine's position.
        Vector3 position = new Vector3(m.position.x, m.position.y +.5f, m.position.z);

        MachineGunShotController newBullet = Instantiate(cluster, position, rot);
        newBullet.setBulletColor(new Color(1, 0, 0));
        newBullet.setBulletSpeed(clusterSpeed);
        newBullet.setBulletDamage(clusterDamage);
        newBullet.setBulletOwner(this.bulletOwner);
    }

    private void createSetOfClusters()
    {
        // Angles 0, 20, …, 340 give 18 shells spaced 20 degrees apart.
        for(int i = 0; i<360; i+= 20)
        {
            createClusterShell(0, i);
        }
    }

    public void setClusterDamage(float dmg)
    {
        this.clusterDamage = dmg;
    }
}

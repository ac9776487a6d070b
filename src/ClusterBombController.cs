/*
 * Lobbed bomb launched once with an upward-biased force. After splitTime seconds it splits into
 * two rings of eight cluster shells and destroys itself. The shells get speed, damage and color
 * from this bomb, and they move on their own.
 */
using UnityEngine;

public class ClusterBombController : ChargeBulletController
{

    /// <summary>
    /// Seconds until the split, counted down in Update.
    /// </summary>
    float splitTime = 1.5f;
    public bool ableToCluster;
    float clusterSpeed = 1f;
    int clusterDamage = 10;

    
    ClusterController miniCluster;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.GetComponent<Rigidbody>();

        // The 0.6 upward component raises the launch into an arc instead of a flat shot.
        Vector3 forceToApply = (this.transform.forward + new Vector3(0f, 0.6f, 0f));

        // Force scale: speed 10 plus charge 5 gives 40 × 15 = 600 times the direction vector.
        rb.AddForce((forceToApply) * 40 * (getBulletSpeed() + getChargeSpeed()));

        miniCluster = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.cluster;

        destroyOnCollision = true;
        m = this.GetComponent<Renderer>().material;
        m.color = bulletColor;
    }

    // Update is called once per frame
    void Update()
    {
        if (splitTime >= 0)
        {
            splitTime -= Time.deltaTime;
        } else
        {
            // Resetting to identity makes the rings spread in world-horizontal directions,
            // whatever way the bomb tumbled.
            this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

            // Two rings at 45-degree steps, at speeds 1 and 2, give 16 shells, with the faster
            // ring landing farther out.
            createSetOfClusters(clusterSpeed);
            createSetOfClusters(clusterSpeed * 2);

            Destroy(this.gameObject);
        }
    }

    private void createClusterShell(float y, float speed)
    {

        Transform parentGameObject = this.gameObject.transform;

        Quaternion rotationOffSetRef = Quaternion.Euler(parentGameObject.rotation.x,
            parentGameObject.rotation.y + y,
            parentGameObject.rotation.z);

        Quaternion spawnBulletRotation = parentGameObject.rotation * rotationOffSetRef;

        ClusterController bullet = Instantiate(miniCluster, parentGameObject.position, spawnBulletRotation);

        bullet.setBulletSpeed(speed);
        bullet.setBulletDamage(clusterDamage);
        bullet.setBulletColor(bulletColor);
    }

    private void createSetOfClusters(float speed)
    {
        createClusterShell(180f, speed);
        createClusterShell(135f, speed);
        createClusterShell(90, speed);
        createClusterShell(45f, speed);
        createClusterShell(0f,  speed);
        createClusterShell(-45f, speed);
        createClusterShell(-90f, speed);
        createClusterShell(-135f, speed);
    }

}

using UnityEngine;

/*
 * Mortar weapon that fires cluster bombs into the air (aka mortars)
 */
public class Mortar : Weapon
{
    private static float timeBetweenShots = 2.0f;
    private static string weaponName = "Mortar";

    private ClusterBombController clusterBomb;
    private float firingAngle; //what angle the cluster bomb will fire

    public Mortar() : base (timeBetweenShots, weaponName)
    {
        //initialize variables
        bulletSpeed = 10f;
        // A negative rotation about local X pitches the bomb upward, so it leaves at a 60 degree
        // climb.
        firingAngle = -60f;
    }

    // Start is called before the first frame update
    void Start()
    {
        //take the cluster bomb from the loader
        clusterBomb = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().loader.clusterBomb;
    }

    // Update is called once per frame
    void Update()
    {
        // There is no ammo check, so the mortar fires whenever the cooldown allows.
        if (isFiring && timeToFireNextShot <= 0f)
        {
            // This is not scaled by timeBetweenShotsMod, so fire-rate power-ups leave the 2 second
            // cooldown unchanged.
            timeToFireNextShot = getTimeBetweenShots();

            //create the cluster bomb
            Quaternion zRotation = Quaternion.Euler(new Vector3(firingAngle, 0, 0));
            Quaternion newRot = transform.rotation * zRotation;
            ClusterBombController newClusterBomb = Instantiate(clusterBomb, firePoint.position, newRot);
            //initialize variables
            newClusterBomb.setBulletSpeed(bulletSpeed);
            newClusterBomb.setBulletColor(bulletColor);
        }

        if (timeToFireNextShot > 0f)
        {
            timeToFireNextShot -= Time.deltaTime;
        }
    }
}

using UnityEngine;

public class AirstrikeMissle : BulletController
{
    //enemy to target and lifetime of the missile
    private GameObject target;
    private float lifetime;
    private int timeForSpeedIncrease;

    //how fast this is currently going
    public int speed;

    //the missile will speed up once a duration has passed
    private int upgradedSpeed;

    // current level of the missile. if it is a level 3 missile, it will have special attributes
    public int level;

    // Start is called before the first frame update
    void Start()
    {

        rb = GetComponent<Rigidbody>();

        // Allows bullet to destroy itself on collision
        destroyOnCollision = true;

        //Initializing bullet starting variables
        m = GetComponent<Renderer>().material;
        m.color = bulletColor;

        //starting properties
        lifetime = 0;
        timeForSpeedIncrease = 2;
        // Base speed 8; Update raises it to speed plus 5 after two seconds, e.g. 8 becomes 13.
        speed = 8;
        //higher speed later
        upgradedSpeed = speed + 5;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (level > 1)
        {
            // Level above 1 pins speed to 13 every physics step, which overrides the timed raise
            // written in Update.
            speed = 13;
        }
        //constantly goes forwards
        rb.velocity = transform.forward * speed;
    }

    // allow the missile to look at the target, counting down the lifetime
    void Update()
    {
        //the level three missile deals its damage through the blast instead of on hit
        if (level == 3)
        {
            // Re-zeroed every frame so level 3 damage comes only from the blast.
            setBulletDamage(0);
        }
        if (lifetime < timeForSpeedIncrease)
        {
            lifetime += Time.deltaTime;
        }
        else
        {
            speed = upgradedSpeed;
        }

        //look at the target if it is still active
        if (target != null && target.activeInHierarchy)
        {
            // Homing stops once the target is destroyed or inactive; the missile then flies
            // straight on.
            transform.LookAt(target.transform.position);

        }
    }

    //deal 5 damage to anything within 2m of the blast
    private void OnDestroy()
    {
        if (level == 3)
        {
            // Radius 2 around where the missile ends; this also runs when the missile is destroyed
            // for any other reason, such as leaving the map.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2);
            foreach (var hitCollider in hitColliders)
            {
                if (hitCollider.CompareTag("Player"))
                {
                    PlayerController script = hitCollider.GetComponent<PlayerController>();
                    // Each tagged collider in range takes 5, so an object with several colliders
                    // can be hit more than once.
                    script.setCurrentHealth(script.getCurrentHealth() - 5);
                }
                else if (hitCollider.CompareTag("Bot"))
                {
                    BotController script = hitCollider.GetComponent<BotController>();
                    script.setCurrentHealth(script.getCurrentHealth() - 5);
                }
                else if (hitCollider.CompareTag("Turret"))
                {
                    EnemyTurretController script = hitCollider.GetComponent<EnemyTurretController>();
                    script.setCurrentHealth(script.getCurrentHealth() - 5);
                }
                else if (hitCollider.CompareTag("SpinTurret"))
                {
                    SpinTurretController script = hitCollider.GetComponent<SpinTurretController>();
                    script.setCurrentHealth(script.getCurrentHealth() - 5);
                }
            }
        }
    }

    public void setTarget(GameObject target)
    {
        this.target = target;
    }
}

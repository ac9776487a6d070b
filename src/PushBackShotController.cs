/*
 * Player shield shot that runs in two phases. It moves forward for 0.5 seconds, then sits still
 * for 6 seconds while fading, and is then destroyed. Bullets tagged CollisionBullet that it
 * touches and that are not owned by "Player" are turned back, taken over and scaled by the
 * player's damage modifier. At level above 2 it also drains bots inside it.
 */
using UnityEngine;

public class PushBackShotController : MonoBehaviour
{

    public Rigidbody rb;

    private float aliveTimer;

    private float stationaryTime;

    private bool stopMoving;

    private string bulletOwner;

    private Vector3 shieldScale;

    private int level;

    public Material m;

    public Color originalColor;

    // Start is called before the first frame update
    void Start()
    {
        stationaryTime = 6f;
        stopMoving = false;
        rb = this.GetComponent<Rigidbody>();
        aliveTimer = 0.5f;
        // The extra size is added to the prefab's scale, so setScale must be called before Start.
        this.transform.localScale += shieldScale;

        m = GetComponent<Renderer>().material;

        originalColor = m.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (aliveTimer > 0)
        {
            aliveTimer -= Time.deltaTime;

            if (stopMoving)
            {
                // Alpha fades in step with the remaining time: 3 of 6 seconds left gives half the
                // original alpha.
                m.color = new Color(originalColor.r, originalColor.g, originalColor.b, (aliveTimer / stationaryTime) * originalColor.a);
            }
        } else
        {
            // When the moving phase ends, the timer is reused for the stationary phase; when that
            // ends, the shot is destroyed.
            if (!stopMoving)
            {
                stopMoving = true;
                aliveTimer = stationaryTime;
            } else
            {
                Destroy(this.gameObject);
            }
        }

        print(m.color.a);
    }

    private void FixedUpdate()
    {
        


        if (!stopMoving)
        {
            // Speed slows from 6 to 5 as aliveTimer runs from 0.5 to 0.
            rb.velocity = this.transform.forward * ( (2 * aliveTimer) + 5f);
        } else
        {
            rb.velocity = Vector3.zero;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("CollisionBullet")){
            BulletController bullet = other.GetComponent<BulletController>();

           

            // A bullet already owned by "Player" is left alone, so a turned bullet is not turned
            // again only if this shot's owner is "Player".
            if (bullet.getBulletOwner() != "Player")
            {
                PlayerController controller = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
                // Negating speed turns back shot types that set velocity from forward times speed
                // each physics step; bullets launched by a one-time force keep moving.
                bullet.setBulletSpeed(bullet.getBulletSpeed() * -1);
                bullet.setBulletOwner(this.bulletOwner);
                // The product passes through setBulletDamage, which truncates it to an int.
                bullet.setBulletDamage(bullet.getBulletDamage() * controller.gunController.getBulletDamageModifier());
            }
            
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // OnTriggerStay runs every physics step, so each bot inside loses 1 health per step.
        if (level > 2)
        {
            if (other.CompareTag("Bot"))
            {
                BotController bot = other.GetComponent<BotController>();

                bot.setCurrentHealth((int)Mathf.Round(bot.getCurrentHealth() - 1));

                bot.setLastDamagedBy(this.bulletOwner);
            }
        }


       
    }

    public void setBulletOwner(string owner)
    {
        this.bulletOwner = owner;
    }

    public void setScale(Vector3 scale)
    {
        this.shieldScale = scale;
    }

    public void setLevel(int newLevel)
    {
        level = newLevel;
    }
}

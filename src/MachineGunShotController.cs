using UnityEngine;

public class MachineGunShotController : BulletController
{
    // Start is called before the first frame update
    void Start()
    {
        rb = this.GetComponent<Rigidbody>();
        destroyOnCollision = true;
        m = this.GetComponent<Renderer>().material;
        m.color = bulletColor;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        rb.velocity = this.transform.forward * getBulletSpeed();
    }

    /// <summary>
    /// Optional self-destruct: only counts down when destroyTimeCheck is set, otherwise lives until
    /// a collision removes it.
    /// </summary>
    void Update()
    {
        if (destroyTimeCheck)
        {
            if (destroyTimer > 0)
            {
                destroyTimer -= Time.deltaTime;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }
}

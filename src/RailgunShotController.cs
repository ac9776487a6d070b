using UnityEngine;

public class RailgunShotController : BulletController
{
    // Start is called before the first frame update
    void Start()
    {
        rb = this.GetComponent<Rigidbody>();
        destroyOnCollision = false;
        m = this.GetComponent<Renderer>().material;
        m.color = bulletColor;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        rb.velocity = this.transform.forward * getBulletSpeed();
    }
}

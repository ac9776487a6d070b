/*
 * Small cluster shell that gets one launch impulse at spawn and is then left to physics.
 */
using UnityEngine;

public class ClusterController : BulletController
{

    // Start is called before the first frame update
    void Start()
    {
        rb = this.GetComponent<Rigidbody>();
        
        // VelocityChange ignores mass, so speed is set directly.
        rb.AddForce(this.transform.forward * getBulletSpeed(), ForceMode.VelocityChange);

        // The extra downward 4 drops shells toward the ground.
        rb.AddForce(Vector3.down * 4, ForceMode.VelocityChange);
        

        destroyOnCollision = true;
        m = this.GetComponent<Renderer>().material;
        m.color = bulletColor;
    } 
}

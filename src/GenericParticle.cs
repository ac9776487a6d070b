using UnityEngine;

/// <summary>
/// Short-lived debris that flies straight along its spawn facing and removes itself when its
/// lifetime runs out.
/// </summary>
public class GenericParticle : MonoBehaviour
{

    Rigidbody rb;
    float speed;
    float lifetime;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Speed and lifetime are 0 until set, so an unconfigured particle stands still and is
        // destroyed on its first Update.
        rb.velocity = this.transform.forward * speed;
    }

    void Update()
    {
        if (lifetime > 0)
        {
            lifetime -= Time.deltaTime;
        } else
        {
            Destroy(this.gameObject);
        }
    }

    public void setSpeed(float speed)
    {
        this.speed = speed;
    }

    public void setLifetime(float time)
    {
        this.lifetime = time;
    }
}

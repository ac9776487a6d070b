using UnityEngine;

public class mover : MonoBehaviour
{
    public Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The object moves 0.00725 units per frame along local Z. Speed depends on frame rate:
        // about 0.435 units per second at 60 fps.
        transform.Translate(0, 0, 0.00725f);
    }
}

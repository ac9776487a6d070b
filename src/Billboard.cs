using UnityEngine;

public class Billboard : MonoBehaviour{

    Transform cam;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
    }

    // Update is called once per frame
    // Rotate along to the camera perspective
    void LateUpdate()
    {
        // Faces the same way as the camera rather than toward its position, so every billboard
        // stays parallel to the screen.
        transform.LookAt(transform.position + cam.forward);
    }
}

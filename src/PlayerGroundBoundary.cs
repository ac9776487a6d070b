using UnityEngine;

public class PlayerGroundBoundary : MonoBehaviour
{
    public bool isGrounded;

    // Start is called before the first frame update
    void Start()
    {
        // Starts grounded so the first frames before any trigger report don't count as falling.
        isGrounded = true;
    }

    // When the player is in the collider, set player as grounded
    void OnTriggerStay(Collider other)
    {
        // Stay re-asserts grounded every physics step, so leaving one ground collider while
        // touching another recovers next step.
        if (other.CompareTag("Ground"))
        {
            isGrounded = true;
        }
    }

    // When the player leaves the collider, set player as not grounded
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Ground"))
        {
            isGrounded = false;
        }
    }
}

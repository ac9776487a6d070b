using UnityEngine;

public class RampBoundary : MonoBehaviour
{
    // Player script with essential functions
    private PlayerController player;

    //Stores whether player is on a ramp, pitfall controller uses this
    public static bool isOnARamp;

    // Mod variable to store how fast players using this ramp will go
    public int speed = 2;

    // Start is called before the first frame update
    void Start()
    {
        player = null;
        isOnARamp = false;
    }

    // If the player is in the bounds of the ramp, increase the speed
    void OnTriggerStay (Collider other)
    {
        // Check to see if the player has already been recorded as the player entering the ramp
        if (other.CompareTag ("Player"))
        {
            // The first stay only records the player; the speed mod applies from the following
            // physics step.
            if (player == null)
            {
                player = other.GetComponent<PlayerController>();
            }
            else
            {
                //Player has been recorded, adjust their speed
                isOnARamp = true;
                player.rampSpeedMod = speed;
            }

        }
    }

    //When the player exits the ramp, reset their speed and lose the reference
    void OnTriggerExit (Collider other)
    {
        // Only the recorded player resets, so another player leaving does not cancel this player's
        // boost.
        if (other.CompareTag ("Player") && (other.GetComponent<PlayerController>() == player) && (player != null))
        {
            isOnARamp = false;
            player.rampSpeedMod = 0;
            player = null;
        }
    }

    void Update()
    {
        //Check continously to see if the player has been deactivated
        if (player != null)
        {
            // A deactivated player gets no exit event, so the boost and reference are cleared here
            // instead.
            if (!player.gameObject.activeSelf)
            {
                //Player has been deactivated, reset the speed and clear the reference
                isOnARamp = false;
                player.rampSpeedMod = 0;
                player = null;
            }
        }
    }
}

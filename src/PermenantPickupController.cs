using UnityEngine;
using TMPro;

//This script handles things that all permentant pickups need, including rotation and respawning
public class PermenantPickupController : MonoBehaviour {

    //Because pickups are disabled on spawn, they adopt a grey color.  "m" and "originalColor" help with this.
    public Material m;
    public Color originalColor;

    //the amount of time it takes for pickup to respawn
    public float respawnTime;

    //the timer value of a pickup before its respawned
    //the last time a pickup was grabbed
    protected float spawnTime;

    //The location of the ActiveObjectSpawner that spawns this pickup.  Usefull for machine generated ones when you need to reparent them i.e. keeping all the machine generated spike's in the same object.
    public ActiveObjectSpawner activityRespawner;

    //the boost bar used to predict respawn time for the player before they grab the pickup
    public BoostBar boostBar;

    //boolean value to chceck is pickup is ready for pickup
    private bool readyForPickup;

    /// <summary>
    /// Shared static position at y 1000 placed away from the play area.
    /// </summary>
    public static Vector3 spawnerDefaultPosition = new Vector3(0, 1000, 0);

    // Update is called once per frame
    void Update()
    {
        //I wanted something to make it clear this was a pickup since it didnt behave like ActiveObjects and wouldnt just sit there
        transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);

        checkForRespawn();
    }

    //called from PlayerController for SpeedPickup, makes pickup inactive, its respawn timer resets
    public void setPickupInactiveAndRespawn()
    {
        // Callers must check isReadyForPickup first; this only restarts the countdown.
        readyForPickup = false;
        spawnTime = respawnTime;
    }

    //Handles respawning, staying inactive until timer has elpased then becomming readt for pickup
    public void checkForRespawn()
    {
        //the boost bar for this pickup
        boostBar.setValue(spawnTime);

        if (!readyForPickup)
        {

            //A pickup that is grabbed has a light grey color to help the player
            if (spawnTime > 0)
            {
                Color c = new Color(originalColor.r, originalColor.g, originalColor.b, .1f);
                // Setting the color each frame means changes made to the material elsewhere are
                // overwritten while greyed.
                m.SetColor("_Color", c);

                readyForPickup = false;

                spawnTime -= Time.deltaTime;


            }
            else
            {
                m.SetColor("_Color", originalColor);
                readyForPickup = true;
                // Clamped to zero so the bar does not show a negative value from an overshooting
                // frame.
                spawnTime = 0;
            }
        }
    }

    //simple getter for readyForPickup
    public bool isReadyForPickup()
    {
        return readyForPickup;
    }
}

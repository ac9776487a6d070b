/*
 * Laser wall that cycles on for 4 seconds and off for 8. While on, it is opaque and takes 2 health
 * per physics step from a damageable player inside it. While off, it is invisible, then shows at
 * 0.2 alpha for the final 2 seconds before switching back on.
 */
using UnityEngine;

public class laserWallController : MonoBehaviour
{
    private float offTimer;
    private float onTimer;
    private float currentTimer;
    public bool isOn;
    private Material m;
    private Color originalColor;

    // Start is called before the first frame update
    void Start()
    {
        offTimer = 8;
        onTimer = 4;
        // Starts in the on phase with the full 4 second timer.
        currentTimer = onTimer;
        isOn = true;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOn)
        {

           if (currentTimer > 0)
            {
                m.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
                currentTimer -= Time.deltaTime;
            }
            else
            {
                // The switch happens on the frame after the timer passes zero, so each phase runs
                // about one frame past its timer.
                currentTimer = offTimer;
                isOn = false;
            }
        }
        else
        {
            if (currentTimer > 0)
            {
                m.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
                // Overrides the invisible color during the last 2 seconds of the 8 second off
                // phase.
                if(currentTimer< 2 && currentTimer > 0)
                {
                    m.color = new Color(originalColor.r, originalColor.g, originalColor.b, .2f);
                }
                currentTimer -= Time.deltaTime;
            }
            else
            {
                currentTimer = onTimer;
                isOn = true;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {

        // Damage applies only while on. isOn is public, so other code can read or change the
        // phase.
        if (other.CompareTag("Player") && isOn)
        {
            PlayerController player = other.GetComponent<PlayerController>();
            if (player.canPlayerBeDamaged())
            {
                player.setCurrentHealth((int)Mathf.Round(player.getCurrentHealth() - 2));
                player.setLastDamagedBy("Laser Wall");
            }

        }
    }
}

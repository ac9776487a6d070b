/*
 * Burning boundary that takes 1 health from a damageable player on every physics step they stay
 * inside.
 */
using UnityEngine;

public class UnbreakableWallDamageBoundary : MonoBehaviour
{
    private void OnTriggerStay(Collider other)
    {

        if (other.CompareTag("Player"))
        {
            PlayerController player = other.GetComponent<PlayerController>();
            if (player.canPlayerBeDamaged())
            {
                // Each hit is credited to "Fire" as the damage source.
                player.setCurrentHealth((int)Mathf.Round(player.getCurrentHealth() - 1));
                player.setLastDamagedBy("Fire");
            }

        }
    }
}

/*
 * Spikes that hurt a damageable player on contact, with damage that grows with speed. They also
 * cancel the player's boost and push them back.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            PlayerController hitPlayer = collision.gameObject.GetComponent<PlayerController>();
            if (hitPlayer.canPlayerBeDamaged())
            {
                hitPlayer.setTryingToBoost(false);
                // Damage is 15 plus truncated speed, so at 7.8 units/s the player loses 22.
                hitPlayer.setCurrentHealth(hitPlayer.getCurrentHealth() - (15 + (int)hitPlayer.getRigidBody().velocity.magnitude));
                hitPlayer.setLastDamagedBy("Spikes");
                // The push along the player's forward is -2 × speed, clamped to [-10, 0]. At 7
                // units/s, -14 clamps to a velocity change of -10.
                hitPlayer.getRigidBody().AddForce(hitPlayer.transform.forward * Mathf.Clamp(-2 * (int)hitPlayer.getRigidBody().velocity.magnitude, -10, 0), ForceMode.VelocityChange);
            }
        }
    }
}

/*
 * Exposes an InvincibilityPickup reference so other code can reach the pickup's values.
 */
using UnityEngine;

public class Invincibility : MonoBehaviour
{
    public InvincibilityPickup invincibility;
}

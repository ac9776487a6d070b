/*
 * Exposes a BulletDamagePickup reference so other code can reach the pickup's values.
 */
using UnityEngine;

public class BulletDamage : MonoBehaviour
{
    public BulletDamagePickup bulletDamage;
}

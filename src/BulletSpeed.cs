/*
 * Exposes a BulletSpeedPickup reference so other code can reach the pickup's values.
 */
using UnityEngine;

public class BulletSpeed : MonoBehaviour
{
    public BulletSpeedPickup bulletSpeed;
}

/*
 * Exposes a TimeBetweenShotsPickup reference so other code can reach the pickup's values.
 */
using UnityEngine;

public class TimeBetweenShots : MonoBehaviour
{
    public TimeBetweenShotsPickup timeBetweenShots;
}

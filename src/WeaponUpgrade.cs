/*
 * Exposes a WeaponUpgradePickup reference so other code can reach the pickup's values.
 */
using UnityEngine;

public class WeaponUpgrade : MonoBehaviour
{
    public WeaponUpgradePickup weaponUpgradePickup;
}

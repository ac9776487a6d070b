/*
 * Exposes a ScrapHealthPickup reference so other code can reach the pickup's values.
 */
using UnityEngine;

public class ScrapHealth : MonoBehaviour
{
    public ScrapHealthPickup scrapHealthPickup;
}

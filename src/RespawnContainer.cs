/*
 * Holds one inspector-assigned TurretBoundaryController reference in respawnCheck.
 */
using UnityEngine;

public class RespawnContainer : MonoBehaviour
{
    public TurretBoundaryController respawnCheck;
}

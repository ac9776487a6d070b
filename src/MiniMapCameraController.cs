/*
 * Keeps a minimap camera 50 units above the first object tagged Player, looking straight down.
 */
using UnityEngine;

public class MiniMapCameraController : MonoBehaviour
{
    private Transform player;

    private void Update()
    {
        if (player == null) {
            // Retried each frame until a Player-tagged object exists; the ?. keeps player null
            // meanwhile.
            player = GameObject.FindGameObjectWithTag("Player")?.transform;
        }
    }

    private void LateUpdate()
    {
        if (player != null) {
            Vector3 playerPos = player.position;
            playerPos.y += 50;
            transform.position = playerPos;
            transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        }
    }
}

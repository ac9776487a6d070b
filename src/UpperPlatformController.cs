using UnityEngine;

// this class changes the opacity of this platform depending on the players position
public class UpperPlatformController : MonoBehaviour
{
    private PlayerController player;

    // cached material values for transparency
    private Material m;
    private Color originalColor;

    void Start()
    {
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }

    void Update()
    {
        // set player reference if null
        if(player == null){
            // Looked up until found; with no object tagged Player the platform stays opaque.
            player = GameObject.FindGameObjectWithTag("Player")?.GetComponent<PlayerController>();;
        }

        // compare player and platform top positions, if the player position is below the platform position
        // set the platform to transparent, otherwise set the platform to normal
        if(player != null && player.transform.position.y < this.transform.position.y){
            m.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0.1f);
        }
        else{
            m.color = originalColor;
        }
    }
}

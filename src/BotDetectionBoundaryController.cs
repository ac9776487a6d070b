using UnityEngine;

// this class does not do anything
// this was supposed to prevent bots from spawning within a certain boundary of each other
public class BotDetectionBoundaryController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

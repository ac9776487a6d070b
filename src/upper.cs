using UnityEngine;

public class upper : MonoBehaviour
{
    public string hello = "123";
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}

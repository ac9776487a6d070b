using UnityEngine;
using TMPro;

//this class handles things that are common to temporary pickups like the rotation, lifetime and destruction
public class TemporaryPickupController : MonoBehaviour
{

    //Because pickups are disabled on spawn, they adopt a grey color.  "m" and "originalColor" help with this.
    public Material m;
    public Color originalColor;

    //how long it exists in seconds
    protected float lifeTime;

    //the time passed since it was first available for pickup
    protected float currentLifetime;

    // Update is called once per frame
    void Update()
    {

        //I wanted something to make it clear this was a pickup since it didnt behave like ActiveObjects and wouldnt just sit there
        transform.Rotate(new Vector3(-15, -30, -45) * Time.deltaTime);


        if (currentLifetime > 0)
        {
            currentLifetime -= Time.deltaTime;
            // Alpha tracks the remaining share of lifetime: 2.5 of 5 seconds left gives 0.5
            // opacity.
            m.color = new Color(originalColor.r, originalColor.g, originalColor.b, currentLifetime / lifeTime);
        }
        else
        {
            destroyObject();

        }
    }
    public void destroyObject()
    {

        //need to disable and destroy the parent object which is a holder
        gameObject.SetActive(false);
        // Each pickup sits under a holder object, and that holder is destroyed too; a pickup
        // without a parent would throw here.
        Destroy(gameObject.transform.parent.gameObject);
    }
}

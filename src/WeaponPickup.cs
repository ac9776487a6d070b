using UnityEngine;

//this class is for designer placed weapon pickups
public class WeaponPickup : PermenantPickupController {

    //which weapon is being picked up
    public  int weaponIndex;

    //sets pickup time, color and boostbar
    private void Start()
    {
        spawnTime = respawnTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
        boostBar.setMaxValue(respawnTime);
    }
}

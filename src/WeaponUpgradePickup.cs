/*
 * Temporary pickup that raises weapon level by 1, with a cap of 3. It lasts 10 seconds before the
 * base class fades it out and removes it.
 */
using UnityEngine;

public class WeaponUpgradePickup : TemporaryPickupController
{

    private int levelIncrease;
    private int maxLevelIncrease;

    // Start is called before the first frame update
    void Start()
    {
        levelIncrease = 1;
        maxLevelIncrease = 3;
        lifeTime = 10f;
        currentLifetime = lifeTime;
        m = GetComponent<Renderer>().material;
        originalColor = m.color;
    }


    public int getLevelIncrease()
    {
        return levelIncrease;
    }

    public int getMaxLevelIncrease()
    {
        return maxLevelIncrease;
    }
}

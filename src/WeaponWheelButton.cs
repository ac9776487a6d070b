/*
 * Refreshes one weapon wheel button every frame. It shows the name of the weapon at weaponIndex in
 * WeaponController.availableWeapons, its cooldown on the boost bar and the player's upgrade level
 * for it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class WeaponWheelButton : MonoBehaviour
{
    public int weaponIndex;
    public TextMeshProUGUI buttonText;
    public BoostBar boostBar;
    private Weapon currentWeapon;
    public TextMeshProUGUI weaponLevelText;
    public Button button;
    public ColorBlock updateableColors;
    void Start()
    {
        button = GetComponent<Button>();
    }
    // Update is called once per frame
    void Update()
    {
        // Read again every frame, so the button follows changes to the list.
        currentWeapon = WeaponController.availableWeapons[weaponIndex];
        buttonText.text = currentWeapon.getWeaponName();
        // The bar's maximum is the base time between shots, so it empties as the cooldown runs
        // out.
        boostBar.setMaxValue(currentWeapon.getTimeBetweenShots());
        boostBar.setValue(currentWeapon.getTimeToNextShot());

        // The null-conditional operator gives null when no object is tagged Player. In that case
        // the level text keeps its last value.
        PlayerController player = GameObject.FindGameObjectWithTag("Player")?.GetComponent<PlayerController>();
        if(player != null)
        {
            updateableColors = button.colors;
            // An empty inventory slot shows Level 0, whatever upgrade level the weapon object
            // holds.
            if(player.gunController.inventory[weaponIndex] == null)
            {
                weaponLevelText.text = "Level: 0";
            }
            else
            {
                weaponLevelText.text = "Level: " + currentWeapon.getWeaponUpgradeLevel();
            }

        }
    }
}

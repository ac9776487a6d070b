using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WeaponWheel : MonoBehaviour
{
    /// <summary>
    /// These statics are shared by all wheels and read by other scripts to open the wheel and get
    /// the chosen weapon.
    /// </summary>
    public static bool showWeaponWheel = false;
    public GameObject weaponWheelUI;

    // Locator for initially selected button
    public GameObject initiallySelectedButton;

    // Locator for currently selected position
    public GameObject currentlySelectedButton;

    // Buttons for each of the weapons
    public GameObject[] weaponButtons;
    public static int currentIndex = 0;
    public static int newIndex = 0;
    
    // Update if the wheel is shown
    void Update()
    {
        // While paused, the wheel's visibility and time scale are left as they are.
        if (PauseMenu.isGamePaused)
        {
            return;
        }

        if (showWeaponWheel)
        {
            showWheel();
            // Only newIndex is updated from the highlighted button. currentIndex is not changed
            // here.
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                newIndex = EventSystem.current.currentSelectedGameObject.GetComponent<WeaponWheelButton>().weaponIndex;
            }   
        }
        else
        {
            hideWheel();
        }
    }

    // Shows weapon wheel on the screen when not paused
    private void showWheel()
    {
        weaponWheelUI.SetActive(true);

        // This reselects the current weapon when nothing is selected, so controller navigation has
        // a starting point.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(weaponButtons[currentIndex]);
        }

        // Time runs at 30% while the wheel is open.
        Time.timeScale = 0.3f;
    }

    // Hides weapon wheel on the screen when not paused
    private void hideWheel()
    {
        EventSystem.current.SetSelectedGameObject(null);
        weaponWheelUI.SetActive(false);
        // This sets time back to normal speed, replacing any other time scale that was in effect.
        Time.timeScale = 1f;
    }

}

/*
 * Options panel. Start fills the resolution dropdown from Screen.resolutions and selects the entry
 * matching the current resolution. setResolution applies a chosen index in fullscreen, and
 * navigateBack returns to the main menu. The cached array maps dropdown indices to modes, so Start
 * must run before setResolution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.EventSystems;

public class OptionsMenu : MonoBehaviour
{
    public GameObject optionsMenu;
    public GameObject mainMenu;
    public GameObject firstSelected;
    public TMP_Dropdown resolutionsDropdown;
    private Resolution[] resolutions;
    private bool justLoaded;

    private void Start()
    {
       resolutions = Screen.resolutions;
        resolutionsDropdown.ClearOptions();
        List<string> options = new List<string>();

        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + "x" + resolutions[i].height;
            options.Add(option);

            // Only width and height are compared, so when one size appears at several refresh
            // rates, the last match wins. If nothing matches, index 0 stays selected.
            if(resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionsDropdown.AddOptions(options);
        resolutionsDropdown.value = currentResolutionIndex;
        resolutionsDropdown.RefreshShownValue();
    }

    private void Update()
    {
        // Reselects firstSelected once after the panel is shown, so keyboard or gamepad navigation
        // starts there.
        if(justLoaded == false)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(firstSelected);
            justLoaded = true;
        }
    }
    public void navigateBack()
    {
        justLoaded = false;
        mainMenu.SetActive(true);
        optionsMenu.SetActive(false);
    }

    /// <summary>
    /// The index comes from the dropdown and must lie within resolutions. The third argument
    /// requests fullscreen.
    /// </summary>
    public void setResolution(int resolutionIndex)
    {
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, true);

    }
}

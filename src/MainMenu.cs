/*
 * Main menu handlers: play loads the next scene in build order, quit exits the application, and
 * options swaps the visible panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject optionsMenu;
    public GameObject initalSelectionButton;
    bool justLoaded;
    private void Update()
    {
        // On the first Update after load or after returning, clears the selection and then selects
        // initalSelectionButton so keyboard or gamepad navigation has a start. The flag keeps this
        // from repeating every frame.
        if(justLoaded == false)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(initalSelectionButton);
            justLoaded = true;
        }
    }

    public void playGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
        justLoaded = false;
    }


    public void quitGame()
    {
        Application.Quit();
    }

    public void navigateToOptions()
    {
        // Cleared so the first button is selected again the next time this Update runs.
        justLoaded = false;
        optionsMenu.SetActive(true);
        mainMenu.SetActive(false) ;
    }
}

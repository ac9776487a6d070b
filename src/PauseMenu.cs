/*
 * Pause menu driven by the static isGamePaused flag. Each Update either shows the panel and
 * freezes time, or hides it and resumes. The flag is public and static, so a pause is requested by
 * setting it true. justpaused makes the first button get selected only once per pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PauseMenu : MonoBehaviour
{
    public GameObject pauseMenuUI;
    public static bool isGamePaused = false;
    public bool justpaused = false;
    public GameObject pauseFirstButton;
    // Update is called once per frame
    void Update()
    {
        if (isGamePaused)
        {
            pauseGame();

        }
        else
        {
            resumeGame();
        }
    }

    void pauseGame()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0;
        if(justpaused == false)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(pauseFirstButton);
            justpaused = true;
        }
    }
    public void resumeGame()
    {
        pauseMenuUI.SetActive(false);
        // Time stays frozen while the weapon wheel is shown, so resuming does not undo its pause.
        if (!WeaponWheel.showWeaponWheel)
        {
            Time.timeScale = 1f;
        }
        isGamePaused = false;
        justpaused = false;
    }

    public void loadNextLevel()
    {
        Time.timeScale = 1f;
        // From the last scene in build order, this wraps to scene index 1 instead of the next
        // index. With 5 scenes, index 4 loads index 1.
        if ((SceneManager.sceneCountInBuildSettings - 1) == SceneManager.GetActiveScene().buildIndex)
        {
            SceneManager.LoadScene(1);
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        // LoadScene completes later in the frame, so this still runs. It clears the static pause
        // flag, which would otherwise carry into the new scene.
        resumeGame();
    }

    public void loadMenu()
    {
        // Called before loading so the static flag and time scale are reset before the menu scene
        // starts.
        resumeGame();
        SceneManager.LoadScene("MainMenu");
    }

    public void quitGame()
    {
        Application.Quit();
    }
}

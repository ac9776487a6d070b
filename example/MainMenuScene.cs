// Scene 0, "MainMenu", made in code: a main panel, an options panel and an event system.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Builds the main menu scene: one canvas holding a main panel and an options panel. Each panel's
/// menu component is given references to both panels. Buttons call the menu methods directly, and
/// the resolution dropdown reports changes to OptionsMenu.setResolution. The options panel starts
/// inactive, so at first only the main panel's controls can be clicked or selected.
/// </summary>
static class MainMenuScene
{
    public static void Build()
    {
        var canvas = Make.Canvas("Menu").transform;
        var mainPanel = Make.Object("MainPanel", canvas);
        var optionsPanel = Make.Object("OptionsPanel", canvas);

        var menu = mainPanel.AddComponent<MainMenu>();
        menu.mainMenu = mainPanel;
        menu.optionsMenu = optionsPanel;
        Make.Text("Title", mainPanel.transform, "Main Menu");
        menu.initalSelectionButton = Make.Button("Play", mainPanel.transform, menu.playGame).gameObject;
        Make.Button("Options", mainPanel.transform, menu.navigateToOptions);
        Make.Button("Quit", mainPanel.transform, menu.quitGame);

        var options = optionsPanel.AddComponent<OptionsMenu>();
        options.optionsMenu = optionsPanel;
        options.mainMenu = mainPanel;
        Make.Text("Title", optionsPanel.transform, "Options");
        options.resolutionsDropdown = Make.Object("Resolution", optionsPanel.transform).AddComponent<TMP_Dropdown>();
        options.resolutionsDropdown.onValueChanged.AddListener(options.setResolution);
        options.firstSelected = options.resolutionsDropdown.gameObject;
        Make.Button("Back", optionsPanel.transform, options.navigateBack);
        optionsPanel.SetActive(false);

        Make.Object("EventSystem").AddComponent<EventSystem>();
    }
}

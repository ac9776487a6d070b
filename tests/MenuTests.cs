/*
 * Drives the main menu through Play's text commands and Host.Run: its buttons, the options panel
 * and its resolution list, and quitting.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuShowsItsButtonsAndOpensTheOptions()
    {
        Play.Menu();
        string menu = Play.Do("screen");
        Assert.Contains("> Menu/MainPanel/Play: [Play]", menu);
        Assert.Contains("Menu/MainPanel/Options: [Options]", menu);
        Assert.Contains("Menu/MainPanel/Quit: [Quit]", menu);

        string options = Play.Do("click Options", "screen");
        Assert.DoesNotContain("MainPanel", options);
        Assert.Contains("> Menu/OptionsPanel/Resolution:", options);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Play.Menu();
        var output = new System.IO.StringWriter();
        Host.Run(new System.IO.StringReader("click Quit\nscreen\n"), output);
        // Host.Run echoes the quit command, and the screen command after it adds nothing to the
        // output.
        Assert.Equal("> click Quit\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void OptionsListResolutionsAndApplyTheChosenOne()
    {
        Play.Menu();
        string options = Play.Do("click Options", "screen");
        Assert.Contains("1920x1080 ==", options);
        // The current resolution appears before == and in angle brackets among the listed ones;
        // choosing index 0 applies 1280x720.
        Assert.Contains("Resolution: <1920x1080> of 1280x720, 1600x900, 1920x1080", options);

        Assert.Contains("1280x720 ==", Play.Do("choose Resolution 0", "screen"));

        string back = Play.Do("click Back", "screen");
        Assert.Contains("> Menu/MainPanel/Play: [Play]", back);
        Assert.DoesNotContain("OptionsPanel", back);
    }
}

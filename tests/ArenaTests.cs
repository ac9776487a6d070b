/*
 * Plays the arena through Play's text commands and checks how a round starts, the round timer, the
 * pause menu's resume, next level and main menu buttons, and quitting. Each test starts with
 * Play.Arena and reads results from screen text, found components and the active scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ArenaTests
{
    [Fact]
    public void PlayStartsARoundWithTheHudThePlayerAndFiveBotsOnDistinctRespawnPoints()
    {
        Play.Arena();
        string screen = Play.Do("screen");
        Assert.Contains("== Arena ", screen);
        Assert.Contains("HUD/CurrentTime: Current Time: 0", screen);
        Assert.Contains("HUD/Kills: Bots Kills: 0", screen);
        Assert.Contains("HUD/Ammo: Repeater: Unlimited", screen);
        Assert.Contains("HUD/Health: 100/100", screen);

        // Five lines in the Bot world listing are taken as five bots.
        Assert.Equal(5, Play.Do("world Bot").Trim().Split('\n').Length);
        // Bots have walked at most 0.1 s since they appeared.
        var points = Play.Tagged("Bot").Concat(Play.Tagged("Player"))
            .Select(o => ArenaScene.RespawnPoints.First(r => Vector3.Distance(r, o.transform.position) < 1f)).ToList();
        // Each bot and the player is matched to the respawn point within one unit of it, and First
        // throws if none is near; six distinct points for six objects means no two started on the
        // same point.
        Assert.Equal(6, points.Distinct().Count());
    }

    [Fact]
    public void RoundTimerRisesAndThePreviousAndBestStayZeroWhileThePlayerLives()
    {
        Play.Arena();
        // GodMode keeps the player alive through the two seconds, so the previous, longest and max
        // values are still at their start.
        string screen = Play.Do("press GodMode", "wait 2", "screen");
        Assert.Contains("Current Time: 2", screen);
        foreach (var line in new[] { "Previous Time: 0", "Longest Time: 0", "Previous Kills: 0", "Max Kills: 0" })
            Assert.Contains(line, screen);
    }

    [Fact]
    public void PauseStopsTimeAndTheMenuResumesReloadsOrLeaves()
    {
        Play.Arena();
        string paused = Play.Do("press GodMode", "press OpenMenu", "release OpenMenu", "screen");
        Assert.Contains("timeScale=0", paused);
        Assert.Contains("> PauseMenu/PauseMenuUI/Resume: [Resume]", paused);
        float stopped = Play.Find<GameManagerTimer>("GameController").currentPlayerTime;
        // At timeScale 0 a second of waiting must leave the round timer where it stopped.
        Play.Do("wait 1");
        Assert.Equal(stopped, Play.Find<GameManagerTimer>("GameController").currentPlayerTime);

        string resumed = Play.Do("click Resume", "wait 0.5", "screen");
        Assert.Contains("timeScale=1", resumed);
        Assert.DoesNotContain("PauseMenuUI", resumed);
        Assert.True(Play.Find<GameManagerTimer>("GameController").currentPlayerTime > stopped);

        var oldPlayer = Play.Player;
        Play.Do("press OpenMenu", "release OpenMenu", "click Next Level", "wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The previous player compares equal to null once the loaded scene has replaced it, while
        // a new player has spawned.
        Assert.True(oldPlayer == null);
        Assert.NotNull(Play.Player);

        string menu = Play.Do("press OpenMenu", "release OpenMenu", "click Main Menu", "wait 0.1", "screen");
        Assert.Contains("== MainMenu ", menu);
        Assert.Contains("timeScale=1", menu);
        // Leaving for the main menu must also restore timeScale 1 and clear the static pause flag.
        Assert.False(PauseMenu.isGamePaused);
    }

    [Fact]
    public void QuitFromThePauseMenuEndsTheProgram()
    {
        Play.Arena();
        Play.Do("press OpenMenu", "release OpenMenu", "click Quit");
        Assert.True(Application.hasQuit);
    }
}

// The player's vehicle in the arena (issue 4): driving, boost, aim, god mode, cameras, HUD, death,
// respawn, the map boundary and the upper platform, played through the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test builds its own arena through Arena or Play.Arena, drives the player with host
/// commands, and then checks positions, velocities, bars and the text that the screen command
/// returns.
/// </summary>
public class PlayerTests
{
    /// <summary>The arena with its turrets (and unless asked, its bots) switched off, so nothing else hurts the player.</summary>
    static PlayerController Arena(bool bots = false)
    {
        Play.Arena();
        // With bots set to true, only the two turret tags are switched off. This leaves the bots
        // standing for tests that need them on respawn points or at the map edge.
        foreach (string tag in bots ? new[] { "Turret", "SpinTurret" } : new[] { "Bot", "Turret", "SpinTurret" })
            foreach (var go in Play.Tagged(tag)) go.SetActive(false);
        return Play.Player;
    }

    /// <summary>
    /// Finds components by type across the objects that Host.Tree yields for each root, rather than
    /// by tag, and drops objects that have no such component.
    /// </summary>
    static IEnumerable<T> All<T>() where T : Component
        => Engine.Roots().SelectMany(Host.Tree).Select(o => o.GetComponent<T>()).Where(c => c != null);

    /// <summary>
    /// The threshold of 0.99 on the dot product of two unit vectors accepts a facing within about 8
    /// degrees of the given way.
    /// </summary>
    static bool Facing(Transform t, Vector3 way) => Vector3.Dot(t.forward, way) > 0.99f;

    /// <summary>Runs single frames until a player stands in the arena; returns the frames taken.</summary>
    static int UntilRespawn()
    {
        int frames = 0;
        // The loop is capped at 600 frames, which is 10 s at 1/60 s per frame. If no player
        // returns, the count of 600 fails any range assertion made on it.
        while (Play.Player == null && frames < 600) { Host.Wait(1 / 60f); frames++; }
        return frames;
    }

    [Fact]
    public void MoveDrivesAboutSixUnitsAlongXTurningThatWayAndReleaseStopsAtOnce()
    {
        var player = Arena();
        Vector3 start = player.transform.position;
        Play.Do("press Move 1 0", "wait 1");
        Vector3 moved = player.transform.position - start;
        // A second of input should cover about 6 units, so the test expects a driving speed of
        // roughly 6 per second.
        Assert.InRange(moved.x, 5.7f, 6.3f);
        Assert.Equal(0f, moved.z, 3);
        Assert.True(Facing(player.transform, Vector3.right));

        Vector3 before = player.transform.position;
        Play.Do("release Move", "wait 0.2");
        // The 0.01 tolerance over 0.2 s means there is no coasting once Move is released.
        Play.Near(before, player.transform.position);
    }

    [Fact]
    public void OnTheRampOnlyForwardInputCountsTwoFasterAndWithoutGroundThereIsNoSteering()
    {
        var player = Arena();
        var ramp = All<RampBoundary>().First().transform.position;
        // Puts the player 2 units short of the ramp along z. The following 0.05 s wait lets it
        // settle before input is given.
        player.transform.position = new Vector3(ramp.x, 0.5f, ramp.z - 2);
        Play.Do("wait 0.05", "press Move 1 1", "wait 0.1");
        // The input (1, 1) gives a velocity of (0, 0, 8): the x part is dropped, and the speed is
        // 8 against 6 on flat ground.
        Play.Near(new Vector3(0, 0, 8), player.getRigidBody().velocity);

        Play.Do("release Move");
        player.transform.position = new Vector3(0, 3, 0);
        Play.Do("wait 0.05", "press Move 1 0", "wait 0.2");
        // The tolerance covers all three axes, so over 0.2 s in the air the player must neither
        // drive nor move noticeably in height.
        Play.Near(new Vector3(0, 3, 0), player.transform.position);
        Assert.False(player.boundary.isGrounded);
    }

    [Fact]
    public void BoostDoublesTheSpeedDrainsTheTankAndAnEmptiedTankMustRefillBeforeBoostingAgain()
    {
        var player = Arena();
        var bar = player.boostBar.slider;
        Play.Do("press Boost", "press Move 1 0", "wait 0.3");
        // A boosted speed of 12 is twice the plain driving speed of 6.
        Assert.Equal(12f, player.getRigidBody().velocity.x, 3);
        Assert.Equal(75f, bar.maxValue);
        // The drain rate is 20 per second, and 0.31 to 0.35 s allows for timing slack. This gives
        // a range of 75 − 7 = 68 to 75 − 6.2 = 68.8.
        Assert.InRange(bar.value, 75 - 20 * 0.35f, 75 - 20 * 0.31f);

        // Boost stays held for 3.5 s more, so 3.8 s at 20 per second is 76, which exceeds the tank
        // of 75. The test relies on the tank being emptied here.
        Play.Do("release Move", "wait 3.5");
        float refilling = bar.value;
        Play.Do("press Move 1 0", "wait 0.4");
        Assert.Equal(6f, player.getRigidBody().velocity.x, 3);
        // The refill rate is 25 per second, so 0.4 s should add between 10 and 11.
        Assert.InRange(bar.value - refilling, 25 * 0.4f, 25 * 0.44f);

        Play.Do("release Boost", "press Boost", "wait 0.1");
        // After only about half a second of refill, pressing Boost again still leaves the speed at
        // 6.
        Assert.Equal(6f, player.getRigidBody().velocity.x, 3);
    }

    [Fact]
    public void AimTurnsTheTurretApartFromTheBodyAndShotsLeaveAlongTheAim()
    {
        var player = Arena();
        Play.Do("press Move 1 0", "press Aim 0 1", "wait 0.3", "press Shoot", "wait 0.05");
        Assert.True(Facing(player.transform, Vector3.right));
        Assert.True(Facing(player.gunController.transform, Vector3.forward));
        // Single fails unless exactly one Player-owned shot exists 0.05 s after Shoot is pressed.
        var shot = Play.Tagged("CollisionBullet").Select(s => s.GetComponent<BulletController>()).Single(b => b.bulletOwner == "Player");
        Assert.True(Vector3.Dot(shot.rb.velocity.normalized, Vector3.forward) > 0.99f);
    }

    [Fact]
    public void GodModeKeepsAPlayerAtZeroHealthAliveUntilToggledOff()
    {
        var player = Arena();
        Play.Do("press GodMode", "release GodMode");
        player.setCurrentHealth(0);
        Play.Do("wait 0.1");
        Assert.Same(player, Play.Player);
        Play.Do("press GodMode");
        // No wait follows the press, so toggling god mode off must remove a player at zero health
        // within that same command.
        Assert.Null(Play.Player);
    }

    [Fact]
    public void CamerasFollowThePlayerAndBillboardsFaceTheWayTheCameraFaces()
    {
        var player = Arena();
        Play.Do("press Move 1 1", "wait 0.3");
        var main = GameObject.FindGameObjectWithTag("MainCamera").transform;
        // The main camera is expected to sit at a fixed offset of (0, 20, −10) from the player.
        Play.Near(player.transform.position + new Vector3(0, 20, -10), main.position);
        var miniMap = All<MiniMapCameraController>().Single().transform;
        Play.Near(player.transform.position + new Vector3(0, 50, 0), miniMap.position);
        Assert.True(Facing(miniMap, Vector3.down));
        var billboards = All<Billboard>().ToList();
        // Without this check, an empty list would let Assert.All pass vacuously.
        Assert.NotEmpty(billboards);
        Assert.All(billboards, b => Assert.True(Facing(b.transform, main.forward)));
    }

    [Fact]
    public void HudShowsHealthBoostTimeToTheNextShotAndAmmo()
    {
        var player = Arena();
        Play.Do("wait 0.1");
        // At 0.1 s after the arena starts, the player cannot yet be damaged, and the health fill
        // is white.
        Assert.False(player.canPlayerBeDamaged());
        Assert.Equal(Color.white, player.healthBar.fill.color);

        Play.Do("wait 0.4");
        player.setCurrentHealth(40);
        string hud = Play.Do("press Shoot", "wait 0.1", "screen");
        Assert.Contains("HUD/Health: 40/100", hud);
        Assert.Contains("HUD/HealthBar: 40/100", hud);
        Assert.NotEqual(Color.white, player.healthBar.fill.color);
        Assert.Contains("HUD/BoostBar: 75/75", hud);
        Assert.Contains("HUD/Ammo: Repeater: Unlimited", hud);
        var next = player.timeBetweenShotsBar.slider;
        Assert.Equal(0.4f, next.maxValue, 3);
        // The between-shots bar mirrors the current weapon's time to its next shot, measured
        // against the Repeater's 0.4 s cooldown.
        Assert.Equal(player.gunController.currentWeapon.getTimeToNextShot(), next.value, 3);
        Assert.InRange(next.value, 0.01f, 0.4f);

        Play.Do("release Shoot");
        var guns = player.gunController;
        guns.inventory[1] = guns.shotgun;
        guns.changeWeapon(1);
        hud = Play.Do("wait 0.02", "screen");
        Assert.Contains("HUD/Ammo: Shotgun: 8 / 8", hud);
        // The bar's maximum follows the weapon that is held, becoming 0.8 s for the Shotgun.
        Assert.Equal(0.8f, next.maxValue, 3);
    }

    [Fact]
    public void AtZeroHealthThePlayerBurstsShowsItsKillerRecordsTheRunAndRespawnsFresh()
    {
        var player = Arena();
        var game = Play.Find<GameController>("GameController");
        // Together with the 0.1 s waited in Play.Arena, the run lasts about 1 s. The screen shows
        // this as both the previous and the longest time.
        Play.Do("wait 0.9");
        game.scoreManager.incrementScore(2);
        // Equips the Shotgun so the test can check that a respawn returns the player to the
        // Repeater alone.
        player.gunController.inventory[1] = player.gunController.shotgun;
        player.gunController.changeWeapon(1);
        player.setLastDamagedBy("Repeater Bot");
        player.setCurrentHealth(0);

        string dead = Play.Do("wait 0.05", "screen");
        Assert.Null(Play.Player);
        // Counts the particles of the burst among the scene roots.
        Assert.Equal(75, Engine.Roots().Count(o => o.GetComponent<GenericParticle>() != null));
        Assert.Contains("KilledBy: Killed by: Repeater Bot", dead);
        Assert.Contains("Previous Time: 1", dead);
        Assert.Contains("Longest Time: 1", dead);
        Assert.Contains("Previous Kills: 2", dead);
        Assert.Contains("Max Kills: 2", dead);

        // The frames counted are added to the 0.05 s already waited. The test expects the respawn
        // to come about 2 s after death.
        Assert.InRange(UntilRespawn() / 60f + 0.05f, 1.95f, 2.05f);
        var fresh = Play.Player;
        Assert.Contains(fresh.transform.position, Play.Tagged("RespawnPoint").Select(p => p.transform.position));
        Assert.Equal(100, fresh.getCurrentHealth());
        Assert.Equal("Repeater", fresh.gunController.getCurrentWeapon().getWeaponName());
        Assert.Single(fresh.gunController.inventory, w => w != null);
        Assert.Equal(0, game.scoreManager.getScore());

        Vector3 at = fresh.transform.position;
        Play.Do("press Move 1 0", "wait 0.02");
        // Within 0.02 s of respawning, input does not move the player yet.
        Play.Near(at, fresh.transform.position);
        Play.Do("wait 0.3");
        // By about 0.32 s it has moved more than 1 unit; at a speed of 6, 0.3 s would cover 1.8
        // units.
        Assert.True(fresh.transform.position.x > at.x + 1);
        Assert.False(fresh.canPlayerBeDamaged());
        Play.Do("wait 0.2");
        Assert.True(fresh.canPlayerBeDamaged(), "damageable again 0.55 s after it appeared");
    }

    [Fact]
    public void ARespawnSkipsPointsWhereABotStands()
    {
        var player = Arena(bots: true);
        var bots = Play.Tagged("Bot");
        var points = Play.Tagged("RespawnPoint");
        // The loop stops before the last respawn point, so that point is always left free.
        for (int i = 0; i < points.Length - 1; i++)
        {
            // If there are fewer bots than points, the unoccupied points are switched off, leaving
            // the last point as the only free choice.
            if (i >= bots.Length) { points[i].SetActive(false); continue; }
            var bot = bots[i].GetComponent<BotController>();
            // The bot and its agent are disabled so it cannot walk off the point it is placed on.
            bot.enabled = false;
            bot.agent.enabled = false;
            bot.transform.position = points[i].transform.position;
        }
        player.setCurrentHealth(0);
        Play.Do("wait 0.05");
        UntilRespawn();
        Play.Near(points[points.Length - 1].transform.position, Play.Player.transform.position);
    }

    [Fact]
    public void LeavingTheMapKillsAndRespawnsThePlayerAndBotsAndDestroysAnythingElse()
    {
        var player = Arena(bots: true);
        var timer = Play.Find<GameController>("GameController").gameManagerTimer;
        // Even with god mode on, leaving the map still kills the player.
        Play.Do("press GodMode", "wait 0.9");
        float run = timer.currentPlayerTime;
        player.transform.position = new Vector3(29, 0.5f, 10);
        // Starting from x = 29, 1.2 s at 6 units per second covers about 7.2 units, which takes
        // the player to x ≈ 36. The killer's name is left empty.
        Assert.Contains("KilledByCanvas/KilledBy: Killed by:", Play.Do("press Move 1 0", "wait 1.2", "release Move", "screen"));
        Assert.Null(Play.Player);
        Assert.InRange(timer.previousplayerTime, run + 0.9f, run + 1.3f);
        // On the first death, the longest run equals the previous run.
        Assert.Equal(timer.previousplayerTime, timer.longestPlayerTime);
        UntilRespawn();

        var bot = Play.Tagged("Bot")[0];
        string botName = bot.name;
        // A bot placed at z = 40 is expected to be switched off within 0.05 s.
        bot.transform.position = new Vector3(0, 0.5f, 40);
        Play.Do("press Shoot", "wait 0.05", "release Shoot");
        var bullet = Play.Tagged("CollisionBullet").Select(b => b.GetComponent<MachineGunShotController>()).First(b => b.bulletOwner == "Player");
        // Stops the shot's own timed destruction, so that only leaving the map can remove it.
        bullet.destroyTimeCheck = false;
        bullet.transform.position = new Vector3(0, 0.5f, -40);
        Play.Do("wait 0.05");
        Assert.False(bot.activeSelf);
        // Uses == because Unity's overloaded equality reports a destroyed object as null, while
        // the C# reference stays non-null.
        Assert.True(bullet == null);
        Play.Do("wait 3.1");
        // The replacement bot is a new instance, so its name gains the "(Clone)" suffix.
        Assert.Contains(Play.Tagged("Bot"), b => b.name == botName + "(Clone)");
    }

    [Fact]
    public void UpperPlatformFadesWhileThePlayerIsBelowItsTop()
    {
        var player = Arena();
        var platform = All<UpperPlatformController>().Single();
        var material = platform.GetComponent<Renderer>().material;
        // With the player below the platform's top, the material's alpha is 0.1.
        Assert.Equal(0.1f, material.color.a, 3);
        player.transform.position = platform.transform.position + new Vector3(0, 1, 0);
        Play.Do("wait 0.05");
        Assert.Equal(1f, material.color.a, 3);
    }
}

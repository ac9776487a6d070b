/*
 * Plays pickups and hazards in an arena emptied of enemies by the Arena helper, placing the player
 * with Put, walking it onto things with Enter and forcing permanent pickups ready with Ready
 * before stepping time. Checks read health, speed, modifiers, pickup state, renderer alpha and
 * screen text, and Root finds scene roots by name, giving null once a pickup is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupHazardTests
{
    /// <summary>The arena with its bots (but the first keepBots) and turrets switched off, past the player's spawn grace.</summary>
    static PlayerController Arena(int keepBots = 0)
    {
        Play.Arena();
        // Skip keeps the first keepBots in Tagged's order; the turrets go too, so only hazards and
        // any kept bot can hurt the player.
        foreach (var bot in Play.Tagged("Bot").Skip(keepBots)) bot.SetActive(false);
        foreach (var turret in Play.Tagged("Turret").Concat(Play.Tagged("SpinTurret"))) turret.SetActive(false);
        Play.Do("wait 0.5");
        return Play.Player;
    }

    /// <summary>
    /// First scene root with the name, or null, so a consumed or removed object tests as absent.
    /// </summary>
    static GameObject Root(string name) => Engine.Roots().FirstOrDefault(o => o.name == name);

    static T Put<T>(T thing, float x, float y, float z, float facing = 0) where T : Component
    {
        thing.transform.position = new Vector3(x, y, z);
        // Facing is a yaw in degrees: 0 faces +z, north, and 90 faces +x, as Quaternion.Euler
        // turns Vector3.forward.
        thing.transform.rotation = Quaternion.Euler(0, facing, 0);
        return thing;
    }

    /// <summary>Drives the player north into whatever stands at (x, z), from 2 units south of it.</summary>
    static void Enter(PlayerController player, float x, float z)
    {
        Put(player, x, 0.5f, z - 2);
        Play.Do("press Move 0 1", "wait 0.4", "release Move");
    }

    /// <summary>Ends a permanent pickup's countdown now, keeping its respawnTime.</summary>
    static T Ready<T>(string name) where T : PermenantPickupController
    {
        var pickup = Root(name).GetComponent<T>();
        float respawn = pickup.respawnTime;
        // respawnTime is zero only for the call that starts the countdown and is restored before
        // the next frame, so this countdown ends at once while later ones keep their length; Step
        // then lets the pickup turn ready.
        pickup.respawnTime = 0;
        pickup.setPickupInactiveAndRespawn();
        pickup.respawnTime = respawn;
        Step();
        return pickup;
    }

    static float Alpha(Component c) => c.GetComponent<Renderer>().material.color.a;

    static void Step() => Play.Do("wait 0.016");

    /// <summary>
    /// The heal starts greyed, at alpha 0.1, and unready, so walking in at 50 health changes
    /// nothing; once ready it heals 20, to 70/100, greys again, and half a second later its bar
    /// shows four-point-something of 5.
    /// </summary>
    [Fact]
    public void HealStartsGreyedHealsTwentyAndGreysAgainWhileItsBarCountsDown()
    {
        var player = Arena();
        var heal = Root("HealPickup").GetComponent<HealPickup>();
        Assert.False(heal.isReadyForPickup());
        Assert.Equal(0.1f, Alpha(heal), 3);
        player.setCurrentHealth(50);
        Enter(player, -24, 27);
        Assert.Equal(50, player.getCurrentHealth());

        Play.Do("wait 4");
        Assert.True(heal.isReadyForPickup());
        Assert.Equal(1f, Alpha(heal));
        Enter(player, -24, 27);
        Assert.Contains("Player(Clone)/HUD/Health: 70/100", Play.Do("screen"));
        Assert.False(heal.isReadyForPickup());
        Assert.Equal(0.1f, Alpha(heal), 3);
        Assert.Matches(@"HealPickup/Canvas/RespawnBar: 4\.\d+/5", Play.Do("wait 0.5", "screen"));
    }

    /// <summary>
    /// Each permanent pickup is left ready, not spent, when it cannot help: heal stops at the max
    /// (90 becomes 100), max health stops at 150 (140 becomes 150, not 165), speed 8 stays 8, and
    /// invulnerability is not taken while the player already cannot be damaged.
    /// </summary>
    [Fact]
    public void PermanentPickupsKeepTheirLimits()
    {
        var player = Arena();
        player.setCurrentHealth(90);
        Ready<HealPickup>("HealPickup");
        Enter(player, -24, 27);
        Assert.Equal(100, player.getCurrentHealth());
        var heal = Ready<HealPickup>("HealPickup");
        Enter(player, -24, 27);
        Assert.True(heal.isReadyForPickup());

        player.setCurrentMaxHealth(140);
        Ready<MaxHealthPickup>("MaxHealthPickup");
        Enter(player, -18, 27);
        Assert.Equal(150, player.getCurrentMaxHealth());
        var maxHealth = Ready<MaxHealthPickup>("MaxHealthPickup");
        Enter(player, -18, 27);
        Assert.Equal(150, player.getCurrentMaxHealth());
        Assert.True(maxHealth.isReadyForPickup());

        player.setUpdatedMaxSpeed(8);
        var speed = Ready<SpeedPickup>("SpeedPickup");
        Enter(player, -12, 27);
        Assert.Equal(8, player.getUpdatedMaxSpeed());
        Assert.True(speed.isReadyForPickup());
        player.setPlayerCanBeDamaged(false);
        var invulnerability = Ready<InvincibilityPickup>("InvulnerabilityPickup");
        Enter(player, 18, 27);
        Assert.True(invulnerability.isReadyForPickup());
        Assert.DoesNotContain("Powerups", Play.Do("screen"));
    }

    [Fact]
    public void MaxHealthPickupAddsTwentyFiveToTheMaximum()
    {
        var player = Arena();
        Ready<MaxHealthPickup>("MaxHealthPickup");
        Enter(player, -18, 27);
        Assert.Contains("Player(Clone)/HUD/HealthBar: 100/125", Play.Do("screen"));
    }

    [Fact]
    public void SpeedPickupRaisesTopSpeedByOne()
    {
        var player = Arena();
        Ready<SpeedPickup>("SpeedPickup");
        Enter(player, -12, 27);
        Put(player, 0, 0.5f, 0, 90);
        Play.Do("press Move 1 0", "wait 1", "release Move");
        // From x 0 facing east for one second the player ends at x 7 once rounded (precision 0), a
        // top speed of 7 after the pickup.
        Assert.Equal(7f, player.transform.position.x, 0);
    }

    /// <summary>
    /// While the unlimited boost runs, boosting keeps the bar full at 75/75 and white at speed 12,
    /// and a second later the powerup line reads 9.
    /// </summary>
    [Fact]
    public void UnlimitedBoostKeepsTheBarFullAndWhiteWhileItCountsDown()
    {
        var player = Arena();
        Ready<TemporarySpeedPickup>("UnlimitedBoost");
        Enter(player, 12, 27);
        string screen = Play.Do("press Boost", "press Move 1 0", "wait 1", "screen");
        Assert.Contains("PowerupCanvas/Powerups: Unlimited Boost: 9", screen);
        Assert.Contains("Player(Clone)/HUD/BoostBar: 75/75", screen);
        Assert.Equal(Color.white, player.boostBar.fill.color);
        Assert.Equal(12, player.getCurrentSpeed());
    }

    [Fact]
    public void InvulnerabilityKeepsDamageOffForFiveSeconds()
    {
        var player = Arena();
        Ready<InvincibilityPickup>("InvulnerabilityPickup");
        Enter(player, 18, 27);
        Put(player, 26, 0.5f, 0);
        Assert.Contains("PowerupCanvas/Powerups: Invulnerability: 4", Play.Do("wait 1", "screen"));
        Assert.Equal(100, player.getCurrentHealth());
        // (26, 0) stands in fire: health stays at 100 for the first second, and once the
        // invulnerability is over the fire gets through and is named.
        Play.Do("wait 4.2");
        Assert.True(player.getCurrentHealth() < 100);
        Assert.Equal("Fire", player.getLastDamagedBy());
    }

    [Fact]
    public void BulletPickupsRaiseDamageAndSpeedAndCutTimeBetweenShots()
    {
        var player = Arena();
        // Facing east from (8, 0.5, 5), 1.6 seconds of walking takes the player over the three
        // bullet pickups before the shot; the ?? chain gives null only when all three are gone.
        Put(player, 8, 0.5f, 5, 90);
        Play.Do("press Move 1 0", "wait 1.6", "release Move", "press Shoot", "wait 0.1", "release Shoot");
        var shot = Root("MachineGunShot(Clone)").GetComponent<MachineGunShotController>();
        Assert.Equal(11, shot.getBulletDamage());
        Assert.Equal(13.2f, shot.getBulletSpeed(), 3);
        Assert.Equal(0.95f, player.gunController.getCurrentWeapon().getTimeBetweenShotsModifier(), 3);
        Assert.Null(Root("BulletDamage") ?? Root("BulletSpeed") ?? Root("TimeBetweenShots"));
    }

    [Fact]
    public void BulletPickupsAreLeftAtTheirCaps()
    {
        var player = Arena();
        // After these calls the damage modifier reads 1.5, and at that level the three pickups
        // stay on the ground after the same walk.
        player.gunController.setBulletDamageModifier(0.5f);
        player.gunController.setBulletSpeedModifier(0.5f);
        player.gunController.setTimeBetweenShotsModifier(0.25f);
        Put(player, 8, 0.5f, 5, 90);
        Play.Do("press Move 1 0", "wait 1.6", "release Move");
        Assert.NotNull(Root("BulletDamage"));
        Assert.NotNull(Root("BulletSpeed"));
        Assert.NotNull(Root("TimeBetweenShots"));
        Assert.Equal(1.5f, player.gunController.getBulletDamageModifier());
    }

    /// <summary>
    /// At 2.5 seconds the four timed pickups are about half faded, alpha 0.4 to 0.6 on their first
    /// child; ScrapSpeed is taken for top speed 7, and about five seconds in, both world listings
    /// are empty.
    /// </summary>
    [Fact]
    public void ScrapSpeedFadesCanBeTakenAndTimedPickupsAreGoneAfterFiveSeconds()
    {
        var player = Arena();
        Play.Do("wait 2");
        foreach (var name in new[] { "BulletDamage", "BulletSpeed", "TimeBetweenShots", "ScrapSpeed" })
            Assert.InRange(Alpha(Root(name).transform.GetChild(0)), 0.4f, 0.6f);
        Enter(player, 19, 5);
        Assert.Equal(7, player.getUpdatedMaxSpeed());
        Assert.Null(Root("ScrapSpeed"));
        Play.Do("wait 2.2");
        Assert.Equal("", Play.Do("world Bullet") + Play.Do("world TimeBetween"));
    }

    [Fact]
    public void LaserWallHurtsAndStopsBulletsWhileOnAndIsHarmlessOff()
    {
        var player = Arena();
        Put(player, -27, 0.5f, -24);
        // The wall lies north of (-27, -24): a shot fired from there is gone within half a second.
        Play.Do("press Shoot", "wait 0.1", "release Shoot", "wait 0.4");
        Assert.Null(Root("MachineGunShot(Clone)"));
        Put(player, -27, 0.5f, -20);
        Play.Do("wait 0.2");
        // In 0.2 seconds the wall takes 10 to 20 health in even steps; at 2 health the next tick
        // kills and the banner names the Laser Wall.
        Assert.InRange(player.getCurrentHealth(), 80, 90);
        Assert.Equal(0, player.getCurrentHealth() % 2);
        player.setCurrentHealth(2);
        Assert.Contains("KilledBy: Killed by: Laser Wall", Play.Do("wait 0.1", "screen"));

        // Three seconds on, the wall is off and invisible, and the respawned player takes nothing
        // standing in it while a shot passes north beyond z -19.
        Play.Do("wait 3");
        Assert.False(Root("LaserWall").GetComponent<laserWallController>().isOn);
        Assert.Equal(0f, Alpha(Root("LaserWall").transform));
        var next = Play.Player;
        Put(next, -27, 0.5f, -20);
        Play.Do("wait 0.6");
        Assert.Equal(100, next.getCurrentHealth());
        Put(next, -27, 0.5f, -24);
        Play.Do("press Shoot", "wait 0.1", "release Shoot", "wait 0.4");
        Assert.True(Root("MachineGunShot(Clone)").transform.position.z > -19);
    }

    [Fact]
    public void SpikesStopTheBoostHurtAndPushBack()
    {
        // Boosting east into the spikes, polled up to 30 steps until hurt: the hit costs 27
        // health, ends the boost at speed 6 and is named Spikes, and within two more steps x falls
        // below the hit point.
        var player = Put(Arena(), 25, 0.5f, -20, 90);
        Play.Do("press Boost", "press Move 1 0");
        for (int i = 0; i < 30 && player.getCurrentHealth() == 100; i++) Step();
        Assert.Equal(100 - (15 + 12), player.getCurrentHealth());
        Assert.Equal("Spikes", player.getLastDamagedBy());
        Assert.Equal(6, player.getCurrentSpeed());
        float hitAt = player.transform.position.x, least = hitAt;
        for (int i = 0; i < 2; i++, least = System.Math.Min(least, player.transform.position.x)) Step();
        Assert.True(least < hitAt);
    }

    [Fact]
    public void HazardsSpareAPlayerThatCannotBeDamaged()
    {
        var player = Arena();
        player.setPlayerCanBeDamaged(false);
        // Laser wall, fire and the traction orb's core, each for 0.1 seconds, then a walk into the
        // spikes; none may lower health.
        foreach (var (x, z) in new[] { (-27f, -20f), (26f, 0f), (-25f, 12f) })
        {
            Put(player, x, 0.5f, z);
            Play.Do("wait 0.1");
        }
        Put(player, 25, 0.5f, -20, 90);
        Play.Do("press Move 1 0", "wait 0.3");
        Assert.Equal(100, player.getCurrentHealth());
    }

    [Fact]
    public void TractionOrbPullsPlayerAndBotAndItsCoreHurtsBoth()
    {
        var player = Put(Arena(1), -21, 0.5f, 12);
        var bot = Put(Play.Tagged("Bot")[0].GetComponent<BotController>(), -25, 0.5f, 8.5f);
        // The bot's controller, agent and gun are switched off so only the orb moves it.
        bot.enabled = false;
        bot.agent.enabled = false;
        bot.gunController.gameObject.SetActive(false);
        var botBody = bot.GetComponent<Rigidbody>();
        botBody.velocity = Vector3.zero;
        for (int i = 0; i < 10 && botBody.velocity.z == 0; i++) Step();
        // The pull grows with the offset from the core at (-25, 12): the bot 3.5 south of it gets
        // 0.1 × 3.5 along +z, the player 4 east of it 0.05 × -4 along x.
        Assert.Equal(0.1f * 3.5f, botBody.velocity.z, 3);
        Assert.Equal(0.05f * -4f, player.getRigidBody().velocity.x, 2);
        Play.Do("wait 0.5");
        Assert.InRange(player.transform.position.x, -21.2f, -21.05f);

        Put(player, -25, 0.5f, 12);
        Put(bot, -25, 0.5f, 12);
        botBody.velocity = Vector3.zero;
        Play.Do("wait 0.1");
        // At the core for 0.1 seconds both lose the same amount, 10 to 25 in steps of 5, the bot
        // from its 80.
        int lost = 100 - player.getCurrentHealth();
        Assert.InRange(lost, 10, 25);
        Assert.Equal(0, lost % 5);
        Assert.Equal(80 - lost, bot.getCurrentHealth());
    }

    [Fact]
    public void FireHurtsThePlayerAndBulletsStopAtTheWall()
    {
        // Facing east from (23, 0), shots stop at the fire's wall; at (26, 0) the fire takes 5 to
        // 11 health in 0.2 seconds.
        var player = Put(Arena(), 23, 0.5f, 0, 90);
        Play.Do("press Shoot", "wait 0.1", "release Shoot", "wait 0.5");
        Assert.Null(Root("MachineGunShot(Clone)"));
        Put(player, 26, 0.5f, 0);
        Play.Do("wait 0.2");
        Assert.InRange(player.getCurrentHealth(), 89, 95);
        Assert.Equal("Fire", player.getLastDamagedBy());
    }

    /// <summary>
    /// A shot costs the wall 10 of 100 health; at 10 the next shot deactivates it in a 75-particle
    /// burst, and six seconds later a new clone stands at (-10, 1, 5) with full health.
    /// </summary>
    [Fact]
    public void BreakableWallTakesBulletDamageBurstsAndComesBackAfterSixSeconds()
    {
        var player = Put(Arena(), -10, 0.5f, 1);
        var wall = Root("BreakableWall").GetComponent<BreakableWallController>();
        Play.Do("press Shoot", "wait 0.1", "release Shoot", "wait 0.4");
        Assert.Equal(90, wall.getHealth());
        wall.setHealth(10);
        Play.Do("press Shoot", "wait 0.1", "release Shoot", "wait 0.4");
        Assert.False(wall.gameObject.activeSelf);
        Assert.Equal(75, Engine.Roots().Count(o => o.name == "GenericParticle(Clone)"));

        Play.Do("wait 6");
        var back = Play.Find<BreakableWallController>("BreakableWall");
        Assert.Equal("BreakableWall(Clone)", back.name);
        Assert.Equal(new Vector3(-10, 1, 5), back.transform.position);
        Assert.Equal(100, back.getHealth());
    }

    [Fact]
    public void TeleportersCarryThePlayerUpAndDownAndLockWhileCooling()
    {
        var player = Put(Arena(), 0, 0.5f, 7);
        Play.Do("press Move 0 1");
        // Walking north from (0, 0.5, 7), the player is polled up to 60 steps until above y 5,
        // then must be near the top pad at (0, 6.5, 20); both pads are marked used and the bottom
        // one turns red.
        for (int i = 0; i < 60 && player.transform.position.y < 5; i++) Step();
        Play.Near(new Vector3(0, 6.5f, 20), player.transform.position);
        var bottom = Root("BottomTeleporter").GetComponent<BottomTeleportController>();
        var top = Root("TopTeleporter").GetComponent<TopTeleportController>();
        Assert.True(bottom.used && top.used);
        Assert.Equal(new Color(0.9f, 0f, 0.1f, 0.8f), bottom.GetComponent<Renderer>().material.color);

        Put(player, 0, 6.5f, 18, 180);
        // Facing south on the upper level, the player stays up while the pads cool for 2.5
        // seconds, then within 0.6 seconds more is carried down to (0, 0.5, 8).
        Play.Do("release Move", "wait 2.5");
        Assert.Equal(6.5f, player.transform.position.y);
        Play.Do("wait 0.6");
        Play.Near(new Vector3(0, 0.5f, 8), player.transform.position);
        Assert.False(Root("BottomTeleporter (bots)").GetComponent<Renderer>().enabled);
        // From there, facing south, a shot goes past z 5.
        Play.Do("press Shoot", "wait 0.1", "release Shoot", "wait 0.3");
        Assert.Contains(Play.Tagged("CollisionBullet"), b => b.transform.position.z < 5);
    }

    [Fact]
    public void BotOnlyPadsCarryABotAndShowOnlyWhileCooling()
    {
        Put(Arena(1), 0, 6.5f, 21);
        var bot = Put(Play.Tagged("Bot")[0].transform, -8, 0.5f, 7);
        var pad = Root("BottomTeleporter (bots)").GetComponent<Renderer>();
        Play.Do("wait 0.3");
        // With the player up on the upper level, a bot at (-8, 0.5, 7) is carried up within 0.3
        // seconds; its pad shows then and is hidden again a second later.
        Assert.True(bot.position.y > 6);
        Assert.True(pad.enabled);
        Play.Do("wait 1");
        Assert.False(pad.enabled);
    }

    [Fact]
    public void MoverMovesNorthByAFixedStepAFrame()
    {
        Arena();
        float z = Root("Mover").transform.position.z;
        Play.Do("wait 1");
        // Expects one second of waiting to run 60 frames at 0.00725 units each; precision 4
        // compares to four decimal places.
        Assert.Equal(z + 60 * 0.00725f, Root("Mover").transform.position.z, 4);
    }
}

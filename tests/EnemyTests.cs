// Bots, turrets, spin turrets, the difficulty ramp and the scrap health pickup, played in the arena.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts an arena round, narrows it to the enemy under test by deactivating other bots
/// or turrets, places objects by writing their transforms and advances time with Play.Do waits
/// before reading positions, health, scores, spawned objects and screen text. Bursts are measured
/// by the particle count, aim by the angle between two directions, and respawns by polling in short
/// waits until the object reappears.
/// </summary>
public class EnemyTests
{
    static GameController Game => Play.Find<GameController>("GameController");

    /// <summary>Keeps the bot so named and takes the others out of play.</summary>
    static BotController OnlyBot(string name)
    {
        // Single throws unless exactly one bot is still found, so this relies on Tagged skipping
        // deactivated bots and fails if the name matched no bot.
        foreach (var other in Play.Tagged("Bot").Where(b => b.name != name)) other.SetActive(false);
        return Play.Tagged("Bot").Single().GetComponent<BotController>();
    }

    static void NoBots()
    {
        foreach (var bot in Play.Tagged("Bot")) bot.SetActive(false);
    }

    /// <summary>
    /// Degrees from the arccosine of the normalised dot product; the clamp keeps float rounding
    /// from pushing the dot past 1 or -1, where Acos gives NaN. For (1,0,0) and (0,1,0) the dot is
    /// 0 and the angle 90.
    /// </summary>
    static float Angle(Vector3 a, Vector3 b) => (float)(Math.Acos(Math.Clamp(Vector3.Dot(a.normalized, b.normalized), -1f, 1f)) * 180 / Math.PI);

    /// <summary>
    /// Counts particles by name among untagged objects, so a burst shows as a rise in this count.
    /// </summary>
    static int Particles() => Play.Tagged("Untagged").Count(o => o.name == "GenericParticle(Clone)");

    static bool AtRespawnPoint(Vector3 p) => Play.Tagged("RespawnPoint").Any(r => Vector3.Distance(r.transform.position, p) < 0.01f);

    /// <summary>
    /// Along x the bot covers 3.5 units, from -10 to -13.5, in half a second, about 7 a second, and
    /// then stops 3 units short of the player. With the player on the upper level, the bot's chosen
    /// teleporter is the bottom one at (0, 0.5, 10), and it ends above y 6, again 3 units away.
    /// </summary>
    [Fact]
    public void BotsWalkToThePlayerAndTakeTheNearestBottomTeleporterUpToIt()
    {
        Play.Arena();
        Play.Do("press GodMode");
        var bot = OnlyBot("MachineGunBot(Clone)");
        var player = Play.Player.transform;
        player.position = new Vector3(-20, 0.5f, -20);
        bot.transform.position = new Vector3(-10, 0.5f, -20);
        Play.Do("wait 0.5");
        Assert.Equal(-13.5f, bot.transform.position.x, 0.2f);
        Play.Do("wait 1");
        Assert.Equal(3f, Vector3.Distance(bot.transform.position, player.position), 0.05f);

        player.position = new Vector3(3, 6.05f, 22);
        bot.transform.position = new Vector3(2, 0.5f, 4);
        Play.Do("wait 0.5");
        Assert.Equal(new Vector3(0, 0.5f, 10), bot.teleporterPosition);
        Play.Do("wait 1");
        Assert.True(bot.transform.position.y > 6);
        Assert.Equal(3f, Vector3.Distance(bot.transform.position, player.position), 0.05f);
    }

    /// <summary>
    /// A bot on the upper level drops below y 1 within a second. Once the player is dead and none
    /// is alive, the bot's teleporter becomes (-4, 6.5, 18) and it then makes for the regroup
    /// point.
    /// </summary>
    [Fact]
    public void BotsComeDownThroughATopTeleporterAndWithNoPlayerRegroup()
    {
        Play.Arena();
        var bot = OnlyBot("RailgunBot(Clone)");
        bot.transform.position = new Vector3(3, 6.05f, 20);
        Play.Do("wait 1");
        Assert.True(bot.transform.position.y < 1);

        Game.botRegroupPoint = new Vector3(-5, 0, 5);
        bot.transform.position = new Vector3(-5, 6.05f, 20);
        Play.Player.setLastDamagedBy("Railgun Bot");
        Play.Player.setCurrentHealth(0);
        Play.Do("wait 0.5");
        Assert.Null(Play.Player);
        Assert.Equal(new Vector3(-4, 6.5f, 18), bot.teleporterPosition);
        Play.Do("wait 1.2");
        Assert.Null(Play.Player);
        // The target takes the bot's own y, so only x and z must match the regroup point (-5, 5).
        Assert.Equal(0f, Vector3.Distance(bot.transform.position, new Vector3(-5, bot.transform.position.y, 5)), 0.05f);
    }

    [Fact]
    public void ABotFiresRedShotsAtAPlayerInRangeNeverRunsDryAndNamesItsKill()
    {
        Play.Arena();
        var bot = OnlyBot("ShotgunBot(Clone)");
        var weapon = bot.gunController.activeWeapon;
        Assert.Contains("ShotgunBot(Clone)/HealthCanvas/WeaponName: Shotgun", Play.Do("screen"));
        // Ammo is cut to one round; after firing the test expects it back at the maximum.
        weapon.setCurrentAmmo(1);
        bot.transform.position = Play.Player.transform.position + new Vector3(6, 0, 0);
        Play.Do("wait 0.3");
        var gun = bot.gunController.transform;
        // Bullets are matched to this bot by their owner object, the gun; six of them are expected
        // within 0.3 seconds.
        var shots = Play.Tagged("CollisionBullet").Select(s => s.GetComponent<BulletController>()).Where(s => s.bulletOwnerObject == gun.gameObject).ToList();
        Assert.Equal(6, shots.Count);
        Assert.All(shots, s => Assert.Equal("Bot", s.getBulletOwner()));
        Assert.All(shots, s => Assert.Equal(Color.red, s.GetComponent<Renderer>().material.color));
        Assert.True(Angle(gun.forward, Play.Player.transform.position - gun.position) < 15);
        Assert.Equal(weapon.getMaxAmmo(), weapon.getCurrentAmmo());

        Play.Player.setCurrentHealth(1);
        Play.Do("wait 1.2");
        Assert.Contains("KilledByCanvas/KilledBy: Killed by: Shotgun Bot", Play.Do("screen"));
    }

    /// <summary>
    /// Only the first two bots stay. With the score preset at 2, only the bot last damaged by the
    /// Player adds a point, making 3, and that third kill leaves a WeaponPickup where that bot
    /// stood; the kill credited to the Turret adds nothing.
    /// </summary>
    [Fact]
    public void ADeadBotBurstsCountsOnlyThePlayersKillsDropsAnUpgradeOnTheThirdAndComesBack()
    {
        Play.Arena();
        Play.Do("press GodMode");
        foreach (var other in Play.Tagged("Bot").Skip(2)) other.SetActive(false);
        var bots = Play.Tagged("Bot").Select(b => b.GetComponent<BotController>()).ToArray();
        var names = bots.Select(b => b.name).ToArray();
        var at = bots[0].transform.position;
        Game.scoreManager.score = 2;
        bots[0].setLastDamagedBy("Player");
        bots[1].setLastDamagedBy("Turret");
        foreach (var bot in bots) bot.setCurrentHealth(0);
        Play.Do("wait 0.1");
        Assert.Empty(Play.Tagged("Bot"));
        Assert.Equal(3, Game.scoreManager.getScore());
        // Two bursts of 75 particles, one for each dead bot.
        Assert.Equal(150, Particles());
        Assert.Equal(at, Play.Tagged("Untagged").Single(o => o.name == "WeaponPickup(Clone)").transform.position);

        // No bot is back about 2.95 seconds after the deaths; the loop then polls in 0.01-second
        // waits, up to 0.2 seconds more, until they return.
        Play.Do("wait 2.85");
        Assert.Empty(Play.Tagged("Bot"));
        for (int i = 0; i < 20 && Play.Tagged("Bot").Length == 0; i++) Play.Do("wait 0.01");
        var back = Play.Tagged("Bot").Select(b => b.GetComponent<BotController>()).ToArray();
        // Each returned bot's name must be its old name with a further (Clone) added, in the same
        // order, and its health 80.
        Assert.Equal(names.Select(n => n + "(Clone)"), back.Select(b => b.name));
        Assert.All(back, b => Assert.Equal(80, b.getCurrentHealth()));
        Assert.All(back, b => Assert.True(AtRespawnPoint(b.transform.position)));
        Assert.All(back, b => Assert.NotEqual(Play.Player.transform.position, b.transform.position));
    }

    /// <summary>
    /// The checked values fit damage of 0.8 + 0.1k at 30k seconds, held at 1.5 from k = 7, and a
    /// shot-time factor held at 1.15 until then and falling 0.05 a step from k = 8: steps[0] (k =
    /// 1) has damage 0.9, steps[7] (k = 8) time 1.1, and steps[14] (k = 15) time 1.15 - 8 × 0.05 =
    /// 0.75, where it stays.
    /// </summary>
    [Fact]
    public void EveryThirtySecondsBotsHitHarderUpTo1Point5ThenFireFasterDownTo0Point75()
    {
        Play.Arena();
        var timer = Game.gameManagerTimer;
        var weapons = Play.Tagged("Bot").Select(b => b.GetComponent<BotController>().gunController.activeWeapon).ToList();
        // Resetting to 1 first makes the values read at 1 second come from the ramp, not from
        // earlier state.
        foreach (var w in weapons) { w.setBulletDamageModifier(1); w.setTimeBetweenShotsModifier(1); }
        timer.currentPlayerTime = 1;
        Play.Do("wait 0.01");
        Assert.All(weapons, w => Assert.Equal((0.8f, 1.15f), (w.getBulletDamageModifier(), w.getTimeBetweenShotsModifier())));

        var steps = new List<(float damage, float time)>();
        for (int k = 1; k <= 16; k++)
        {
            timer.currentPlayerTime = 30 * k;
            Play.Do("wait 0.01");
            Assert.All(weapons, w => Assert.Equal(weapons[0].getTimeBetweenShotsModifier(), w.getTimeBetweenShotsModifier()));
            steps.Add((weapons[0].getBulletDamageModifier(), weapons[0].getTimeBetweenShotsModifier()));
        }
        Assert.Equal(0.9f, steps[0].damage, 0.001f);
        Assert.Equal(1.5f, steps[6].damage, 0.001f);
        Assert.Equal(1.15f, steps[6].time, 0.001f);
        Assert.Equal(1.5f, steps[7].damage, 0.001f);
        Assert.Equal(1.1f, steps[7].time, 0.001f);
        Assert.Equal(0.75f, steps[14].time, 0.001f);
        Assert.Equal(0.75f, steps[15].time, 0.001f);
    }

    /// <summary>
    /// The turret rises about 0.5 units in 0.2 seconds and stops at y 1.5, turns to within 1 degree
    /// of a player below it and kills that player at 1 health within 1.5 seconds, naming its random
    /// weapon in the kill banner.
    /// </summary>
    [Fact]
    public void TheTurretRisesFiresItsRandomWeaponAtAPlayerBelowAndLeavesScrapWhenShotDown()
    {
        Play.Arena();
        NoBots();
        var turret = Play.Find<EnemyTurretController>("Turret");
        float y = turret.transform.position.y;
        Play.Do("wait 0.2");
        Assert.Equal(y + 0.5f, turret.transform.position.y, 0.05f);
        Play.Do("wait 0.6");
        Assert.Equal(1.5f, turret.transform.position.y, 0.05f);

        string weapon = turret.gunController.weaponName.text;
        Assert.Contains(weapon, new[] { "Repeater", "Shotgun", "Railgun", "Minigun" });
        Play.Player.transform.position = new Vector3(-25, 0.5f, -15);
        Play.Player.setCurrentHealth(1);
        Play.Do("wait 0.1");
        var gun = turret.gunController.transform;
        Assert.True(Angle(gun.forward, Play.Player.transform.position - gun.position) < 1);
        Play.Do("wait 1.5");
        Assert.Contains("KilledByCanvas/KilledBy: Killed by: " + weapon + " Turret", Play.Do("screen"));

        for (int i = 0; i < 10 && Play.Player == null; i++) Play.Do("wait 0.1");
        Play.Player.transform.position = new Vector3(-25, 0.5f, -15);
        turret.setCurrentHealth(10);
        int particles = Particles();
        // At 10 health the turret falls to the player's shots fired with Aim 0 1; the loop polls
        // up to 0.4 seconds for it to go, and its death adds one burst of 75 particles.
        Play.Do("press Aim 0 1", "press Shoot");
        for (int i = 0; i < 40 && Play.Find<EnemyTurretController>("Turret") != null; i++) Play.Do("wait 0.01");
        Assert.Null(Play.Find<EnemyTurretController>("Turret"));
        Assert.Equal(particles + 75, Particles());
        var scrap = Play.Tagged("Untagged").Single(o => o.name == "ScrapHealth(Clone)").transform.position;
        Assert.Equal(new Vector3(-25, 1, -7), scrap, new Near(0.05f));
        Play.Do("wait 9.9");
        Assert.Null(Play.Find<EnemyTurretController>("Turret"));
        Play.Do("wait 0.2");
        turret = Play.Find<EnemyTurretController>("Turret");
        // The turret is still gone at 9.9 seconds and back 0.2 seconds later with 100 health; the
        // expected height is a start at y -2 rising 2.5 units a second, as the 0.5 units in 0.2
        // seconds above, with 0.3 of slack for when in the poll it died.
        Assert.Equal(-2f + 2.5f * 0.1f, turret.transform.position.y, 0.3f);
        Assert.Equal(100, turret.getCurrentHealth());
    }

    /// <summary>
    /// A MiniGun on the turret's gun object replaces its weapon and is owned by the Turret, so its
    /// bullets can be picked out by owner. The gap between shots shrinks while it keeps firing at
    /// the player and is back at its first value after the player moves away for 0.8 seconds.
    /// </summary>
    [Fact]
    public void TheMinigunSpreadsItsShotsAndSpeedsUpWhileFiringThenRecovers()
    {
        Play.Arena();
        Play.Do("press GodMode");
        NoBots();
        var gun = Play.Find<EnemyTurretController>("Turret").gunController;
        var minigun = gun.GetComponent<MiniGun>();
        gun.weapon = minigun;
        minigun.setWeaponOwner("Turret");
        minigun.setWeaponOwnerObject(gun.gameObject);
        Play.Do("wait 0.7");

        // Samples the shot countdown once per 0.01-second wait while t counts sixtieths of a
        // second. A rise in the countdown means a shot has just reset it, so the new countdown
        // plus that frame's deltaTime is recorded as one interval.
        List<float> Intervals(float seconds)
        {
            var found = new List<float>();
            float last = 0;
            for (float t = 0; t < seconds; t += 1 / 60f)
            {
                Play.Do("wait 0.01");
                if (minigun.getTimeToNextShot() > last) found.Add(minigun.getTimeToNextShot() + Time.deltaTime);
                last = minigun.getTimeToNextShot();
            }
            return found;
        }
        Play.Player.transform.position = new Vector3(-25, 0.5f, -17);
        var firing = Intervals(3);
        // Over three seconds of firing the gap falls to 0.15, and the first six gaps must never
        // increase.
        Assert.Equal(0.45f - 2.75f / 60, firing[0], 0.01f);
        Assert.Equal(0.15f, firing[^1], 0.01f);
        Assert.Equal(firing.Take(6).OrderByDescending(i => i), firing.Take(6));
        var shots = Play.Tagged("CollisionBullet").Select(s => s.GetComponent<BulletController>()).Where(s => s.getBulletOwner() == "Turret").ToList();
        Assert.All(shots, s => Assert.Equal(10, s.getBulletDamage()));
        var angles = shots.Select(s => Angle(s.transform.forward, gun.transform.forward)).ToList();
        // Every shot leaves within 20 degrees of the gun's facing, 0.1 of slack included, and at
        // least one beyond 5 degrees, so the shots do spread.
        Assert.All(angles, a => Assert.True(a <= 20.1f));
        Assert.Contains(angles, a => a > 5);

        Play.Player.transform.position = new Vector3(-20, 0.5f, -25);
        Play.Do("wait 0.8");
        Play.Player.transform.position = new Vector3(-25, 0.5f, -17);
        // The first gap of a new burst matches the first gap of the earlier one within 0.02, so
        // the spin-up has worn off.
        Assert.Equal(firing[0], Intervals(0.5f)[0], 0.02f);
    }

    /// <summary>
    /// The spin turret rises 1 unit in 0.5 seconds and stops at y 1, kills the player at 1 health
    /// with its Repeater, turns 45 degrees a second and keeps adding bullets.
    /// </summary>
    [Fact]
    public void TheSpinTurretRisesTurnsFiresAllTheTimeNamesItsKillAndComesBack()
    {
        Play.Arena();
        NoBots();
        var spin = Play.Find<SpinTurretController>("SpinTurret");
        float y = spin.transform.position.y;
        Play.Player.transform.position = new Vector3(25, 0.5f, -5);
        Play.Player.setCurrentHealth(1);
        Play.Do("wait 0.5");
        Assert.Equal(y + 1, spin.transform.position.y, 0.05f);
        Play.Do("wait 0.6");
        Assert.Equal(1, spin.transform.position.y, 0.05f);
        Assert.Contains("KilledByCanvas/KilledBy: Killed by: Repeater Spin Turret", Play.Do("screen"));

        float angle = spin.transform.eulerAngles.y;
        int shots = Play.Tagged("CollisionBullet").Length;
        Play.Do("wait 1");
        // DeltaAngle gives the shortest signed difference, so the turn is measured right even when
        // the yaw wraps past 360.
        Assert.Equal(45, Mathf.DeltaAngle(angle, spin.transform.eulerAngles.y), 1);
        Assert.True(Play.Tagged("CollisionBullet").Length >= shots + 3);

        int particles = Particles();
        spin.setCurrentHealth(0);
        Play.Do("wait 0.05");
        Assert.Null(Play.Find<SpinTurretController>("SpinTurret"));
        Assert.Equal(particles + 75, Particles());
        // The spin turret is back about five seconds after dying, absent at 4.95 and present at
        // 5.15, rising from y -2 at 2 units a second.
        Play.Do("wait 4.9");
        Assert.Null(Play.Find<SpinTurretController>("SpinTurret"));
        Play.Do("wait 0.2");
        Assert.Equal(-2f + 2f * 0.1f, Play.Find<SpinTurretController>("SpinTurret").transform.position.y, 0.25f);
    }

    /// <summary>
    /// Scrap raises max health by 10 without healing (100/110), stops at 200 from 195 rather than
    /// giving 205, and is removed when taken; at 210, already past 200, it is left in place and the
    /// max is unchanged.
    /// </summary>
    [Fact]
    public void ScrapHealthRaisesMaxHealthByTenUpToTheCapThenGoesAndOtherwiseFades()
    {
        Play.Arena();
        NoBots();
        var scrap = Game.loader.scrapHealth;
        var player = Play.Player;
        var first = UnityEngine.Object.Instantiate(scrap, new Vector3(0, 0.5f, -10), Quaternion.identity);
        var second = UnityEngine.Object.Instantiate(scrap, new Vector3(5, 0.5f, 15), Quaternion.identity);
        var faded = UnityEngine.Object.Instantiate(scrap, new Vector3(10, 0.5f, 10), Quaternion.identity);
        player.transform.position = first.transform.position;
        Play.Do("wait 0.05");
        Assert.Equal(110, player.getCurrentMaxHealth());
        // The implicit bool of a Unity Object is false once the pickup is destroyed.
        Assert.False(first);
        Assert.Contains("Player(Clone)/HUD/Health: 100/110", Play.Do("screen"));

        player.setCurrentMaxHealth(195);
        player.transform.position = second.transform.position;
        Play.Do("wait 0.05");
        Assert.Equal(200, player.getCurrentMaxHealth());
        Assert.False(second);

        Play.Do("wait 2.9");
        // An untouched pickup fades: 3 seconds after it appeared its alpha is about 0.9.
        Assert.Equal(0.9f, faded.scrapHealthPickup.m.color.a, 0.01f);

        player.setCurrentMaxHealth(210);
        player.transform.position = faded.transform.position;
        Play.Do("wait 0.05");
        Assert.Equal(210, player.getCurrentMaxHealth());
        Assert.True(faded);
    }
}

/// <summary>Vectors equal within a tolerance.</summary>
class Near : IEqualityComparer<Vector3>
{
    readonly float tolerance;
    public Near(float tolerance) { this.tolerance = tolerance; }
    public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= tolerance;
    /// <summary>
    /// A constant hash sends every vector to the same bucket so that Equals alone decides;
    /// distance-based equality is not transitive, so no real hash could keep near vectors together.
    /// </summary>
    public int GetHashCode(Vector3 v) => 0;
}

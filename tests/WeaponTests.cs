// The player's weapons, the weapon wheel and the weapon pickups, played in the arena.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test arms the player through Arm and brings back bots one at a time through Target. The
/// shared static field bots relies on DisableTestParallelization in Play.cs.
/// </summary>
public class WeaponTests
{
    /// <summary>
    /// The spot lies 10 units south of the origin at riding height. Shots fired from here travel
    /// north, along +z.
    /// </summary>
    static readonly Vector3 Spot = new Vector3(0, 0.5f, -10);
    /// <summary>
    /// Arm fills this while the bots are still active, because FindGameObjectsWithTag finds only
    /// active objects and Target could not find them again after they are switched off.
    /// </summary>
    static GameObject[] bots;

    static PrefabLoader Loader => Play.Find<GameController>("GameController").loader;

    /// <summary>
    /// Objects with the CollisionBullet tag but no BulletController are skipped.
    /// </summary>
    static BulletController[] Shots(string owner = "Player")
        => Play.Tagged("CollisionBullet").Select(o => o.GetComponent<BulletController>()).Where(b => b != null && b.bulletOwner == owner).ToArray();

    /// <summary>
    /// Matches on a prefix, so "Mine(Clone)" does not match "ProximityMine(Clone)".
    /// </summary>
    static GameObject[] Named(string prefix) => Engine.Roots().Where(o => o.name.StartsWith(prefix)).ToArray();

    static string Hud() => Play.Do("screen");

    /// <summary>
    /// First throws if the screen has no HUD/NextShotBar line.
    /// </summary>
    static string Cooldown() => Hud().Split('\n').First(l => l.Contains("HUD/NextShotBar"));

    /// <summary>The arena in god mode with the bots put away, the player on Spot facing north, holding that
    /// slot's weapon at that level.</summary>
    static WeaponController Arm(int slot, int level = 1)
    {
        Play.Arena();
        Play.Do("press GodMode");
        bots = Play.Tagged("Bot");
        foreach (var bot in bots) bot.SetActive(false);
        Play.Player.transform.position = Spot;
        var gun = Play.Player.gunController;
        // Puts the weapon in its slot directly, bypassing pickups. The level is set after
        // changeWeapon so that it applies to the weapon now held.
        gun.inventory[slot] = WeaponController.availableWeapons[slot];
        gun.changeWeapon(slot);
        gun.currentWeapon.setWeaponUpgradeLevel(level);
        return gun;
    }

    /// <summary>Brings back bot i, standing still at that spot.</summary>
    static BotController Target(int i, Vector3 at)
    {
        bots[i].SetActive(true);
        bots[i].transform.position = at;
        var bot = bots[i].GetComponent<BotController>();
        // A speed of 0 keeps the bot standing where it is placed.
        bot.setCurrentSpeed(0);
        return bot;
    }

    static void Touch(Component thing)
    {
        Play.Player.transform.position = thing.transform.position;
        // The first wait lets the touch register. Moving back to Spot and waiting again means the
        // next Touch is a fresh contact.
        Play.Do("wait 0.05");
        Play.Player.transform.position = Spot;
        Play.Do("wait 0.05");
    }

    [Fact]
    public void WeaponPickupFillsItsSlotGreysCountsDownAndRefillsOnlyShortAmmo()
    {
        var gun = Arm(0);
        var pickup = Play.Tagged("WeaponPickup").Select(o => o.GetComponent<WeaponPickup>()).First(p => p.weaponIndex == 1);
        // The test waits 5 s before expecting the pickup to be ready.
        Play.Do("wait 5");
        Assert.True(pickup.isReadyForPickup());

        Touch(pickup);
        Assert.Same(gun.shotgun, gun.inventory[1]);
        Assert.False(pickup.isReadyForPickup());
        Assert.Equal(0.1f, pickup.m.color.a, 3);
        Assert.Equal(5, pickup.boostBar.slider.maxValue);
        // After a touch, a 5-second countdown starts from full.
        Assert.InRange(pickup.boostBar.slider.value, 4.8f, 5f);

        Play.Do("wait 5");
        Assert.True(pickup.isReadyForPickup());
        Assert.Equal(1f, pickup.m.color.a);
        Touch(pickup);
        // With the Shotgun already owned and its ammo full, the touch leaves the pickup ready.
        Assert.True(pickup.isReadyForPickup());

        gun.shotgun.setCurrentAmmo(3);
        Touch(pickup);
        // At 3 of 8 rounds, the touch refills the Shotgun to 8 and uses up the pickup.
        Assert.Equal(8, gun.shotgun.getCurrentAmmo());
        Assert.False(pickup.isReadyForPickup());
    }

    [Fact]
    public void WeaponWheelShowsTheWeaponsAtSlowTimeAndSwitchesToAnOwnedOne()
    {
        var gun = Arm(0);
        gun.inventory[1] = gun.shotgun;
        string wheel = Play.Do("press ChangeWeapon", "wait 0.1", "screen");
        Assert.Contains("timeScale=0.3", wheel);
        Assert.Contains("> WeaponWheel/WeaponWheelUI/Weapon 0: [Weapon 0]", wheel);
        Assert.Contains("Weapon 1/Name: Shotgun", wheel);
        Assert.Contains("Weapon 1/Level: Level: 1", wheel);
        Assert.Contains("Weapon 2/Name: Railgun", wheel);
        Assert.Contains("Weapon 2/Cooldown: 0/1.5", wheel);
        // A weapon that is not owned is listed at level 0, with its cooldown shown as 0/1.5.
        Assert.Contains("Weapon 2/Level: Level: 0", wheel);

        string empty = Play.Do("select Weapon 2", "release ChangeWeapon", "screen");
        Assert.Contains("timeScale=1", empty);
        Assert.DoesNotContain("WeaponWheelUI", empty);
        // Choosing the unowned Railgun leaves the Repeater in hand.
        Assert.Contains("HUD/Ammo: Repeater: Unlimited", empty);

        string switched = Play.Do("press ChangeWeapon", "select Weapon 1", "release ChangeWeapon", "screen");
        Assert.Contains("HUD/Ammo: Shotgun: 8 / 8", switched);
        Assert.Same(gun.shotgun, gun.currentWeapon);

        Play.Do("press ChangeWeapon", "select Weapon 0", "select Weapon 1", "release ChangeWeapon");
        // When two weapons are selected while the wheel is open, the last one selected wins.
        Assert.Same(gun.shotgun, gun.currentWeapon);
    }

    [Fact]
    public void WeaponWheelStaysShutWhileFiringOrPaused()
    {
        Arm(0);
        Assert.DoesNotContain("WeaponWheelUI", Play.Do("press Shoot", "press ChangeWeapon", "screen"));
        // Pausing through OpenMenu must keep the wheel from opening.
        Play.Do("release ChangeWeapon", "release Shoot", "press OpenMenu", "release OpenMenu", "press ChangeWeapon");
        Assert.False(WeaponWheel.showWeaponWheel);
        Assert.DoesNotContain("WeaponWheelUI", Play.Do("screen"));
    }

    [Theory]
    [InlineData(1, 2, 10)]
    [InlineData(2, 3, 7)]
    [InlineData(3, 6, 5)]
    public void RepeaterFiresFasterAndDoubleByLevelAndItsShotsVanishAfterASecond(int level, int shots, int damage)
    {
        Arm(0, level);
        Play.Do("press Shoot", "wait 0.5", "release Shoot");
        var fired = Shots();
        Assert.Equal(shots, fired.Length);
        Assert.All(fired, b => Assert.Equal(damage, b.getBulletDamage()));
        // Rounding x to two decimals and taking distinct values gives the firing lanes. At level 3
        // these are two lanes at ±0.45; at lower levels there is a single lane at 0.
        Assert.Equal(level == 3 ? new[] { -0.45f, 0.45f } : new[] { 0f }, fired.Select(b => (float)System.Math.Round(b.transform.position.x, 2)).Distinct().OrderBy(x => x));
        Play.Do("wait 0.3");
        // Shots are still present 0.8 s after the first was fired.
        Assert.Equal(shots, Shots().Length);
        Play.Do("wait 0.8");
        // All shots are gone by 1.6 s.
        Assert.Empty(Shots());
    }

    [Theory]
    [InlineData(1, 4, 15, 10)]
    [InlineData(2, 6, 20, 10)]
    [InlineData(3, 12, 20, 8)]
    public void ShotgunSpreadsItsPelletsByLevelOneAmmoEvery08Seconds(int level, int pellets, int spread, int damage)
    {
        Arm(1, level);
        Play.Do("press Shoot", "wait 0.3");
        var fired = Shots();
        Assert.Equal(pellets, fired.Length);
        Assert.All(fired, b => Assert.Equal(damage, b.getBulletDamage()));
        // DeltaAngle maps a yaw such as 345 to −15, so the pellets spread symmetrically around
        // north.
        var angles = fired.Select(b => Mathf.DeltaAngle(0, b.transform.eulerAngles.y)).ToArray();
        Assert.Equal(spread, angles.Max(), 1);
        Assert.Equal(-spread, angles.Min(), 1);
        Assert.Contains("HUD/Ammo: Shotgun: 7 / 8", Hud());
        // The ammo readings of 7 at 0.3 s and 6 at 0.9 s amount to one round for each 0.8 s that
        // Shoot is held.
        Assert.Contains("HUD/Ammo: Shotgun: 6 / 8", Play.Do("wait 0.6", "screen"));
    }

    [Fact]
    public void RailgunShotGoesThroughWhatItHits()
    {
        Arm(2);
        var near = Target(0, new Vector3(0, 0.5f, -5));
        var far = Target(1, new Vector3(0, 0.5f, 0));
        Play.Do("press Shoot", "release Shoot", "wait 0.5");
        // Both bots start at 80, as the checks of 80 minus health elsewhere show. Each takes 25 as
        // the shot passes through the first.
        Assert.Equal(55, near.getCurrentHealth());
        Assert.Equal(55, far.getCurrentHealth());
        // The shot travels on past z = 5, beyond the farther bot.
        Assert.True(Shots().Single().transform.position.z > 5);
        Assert.Contains("HUD/Ammo: Railgun: 4 / 5", Hud());
        Assert.EndsWith("/1.5", Cooldown());
    }

    [Fact]
    public void MineLayerBurstsAfterASecondThenFromLevel2LaysAProximityMineThatOnlyABotSetsOff()
    {
        var gun = Arm(3);
        Play.Do("press Shoot", "wait 0.9");
        // For 0.9 s, the laid mine exists without releasing any shots.
        Assert.Single(Named("Mine(Clone)"));
        Assert.Empty(Shots());
        Play.Do("wait 0.3");
        Assert.Empty(Named("Mine(Clone)"));
        var burst = Shots();
        Assert.Equal(12, burst.Length);
        Assert.All(burst, b => Assert.Equal(10, b.getBulletDamage()));

        // The level is raised while Shoot is still held, so the next mine is laid at the new
        // level.
        gun.mineLayer.setWeaponUpgradeLevel(3);
        Play.Do("wait 1.9", "release Shoot"); // the next mine, 3 s after the first
        var mine = Named("ProximityMine(Clone)").Single();
        Assert.Contains("HUD/Ammo: Mine Layer: 3 / 10", Hud());
        Assert.EndsWith("/3", Cooldown());
        Play.Do("wait 1");
        // The player stood at Spot near the mine for this second, yet the mine remains.
        Assert.True(mine != null);

        Play.Player.transform.position = new Vector3(0, 0.5f, -25);
        var bot = Target(0, mine.transform.position + new Vector3(1.5f, 0.5f, 0));
        Play.Do("wait 0.1");
        Assert.True(mine == null);
        // 10 each, as the layer sets them: those still flying and those that hit the bot
        var ring = Shots().Except(burst).ToArray();
        Assert.All(ring, b => Assert.Equal(10, b.getBulletDamage()));
        // Shots that hit the bot are counted from its lost health, at 10 each. For example, 16
        // shots in flight and 20 health lost give 16 + 2 = 18.
        Assert.Equal(18, ring.Length + (80 - bot.getCurrentHealth()) / 10);
    }

    [Fact]
    public void ShieldMovesOutStandsTurnsEnemyShotsBackAndFades()
    {
        var gun = Arm(4, 3);
        gun.setBulletDamageModifier(0.5f);
        Play.Do("press Shoot", "release Shoot", "wait 0.6");
        var shield = Named("PushBackShot(Clone)").Single();
        Vector3 at = shield.transform.position;
        Assert.Equal(8, shield.GetComponent<Collider>().bounds.size.x);
        // The shield is expected to have moved more than 3 units north of Spot.
        Assert.True(at.z > Spot.z + 3);
        Assert.Contains("HUD/Ammo: Shield: 9 / 10", Hud());
        Assert.EndsWith("/7", Cooldown());

        Play.Player.transform.position = new Vector3(0, 0.5f, -25);
        // The enemy shot is spawned 3 units east and 2 units north of the shield, turned 180
        // degrees so that it flies south into the shield.
        var enemy = Object.Instantiate(Loader.bullet, at + new Vector3(3, 0, 2), Quaternion.Euler(0, 180, 0));
        enemy.setBulletSpeed(12);
        enemy.setBulletDamage(10);
        enemy.setBulletOwner("Bot");
        var bot = Target(0, at + new Vector3(-3, 0, 0));
        Play.Do("wait 0.5");
        Assert.Equal(at, shield.transform.position);
        Assert.Equal("Player", enemy.getBulletOwner());
        // Turning the shot back changes its owner and raises its damage from 10 to 15.
        Assert.Equal(15, enemy.getBulletDamage());
        Assert.True(enemy.transform.position.z > at.z + 2);
        Assert.InRange(80 - bot.getCurrentHealth(), 24, 26);

        Play.Do("wait 2.5");
        // About 3.6 s after firing, the shield is half faded.
        Assert.Equal(0.5f, shield.GetComponent<Renderer>().material.color.a, 1);
        Play.Do("wait 3.2");
        Assert.True(shield == null);
    }

    [Theory]
    [InlineData(1, 80, 3)]
    [InlineData(3, 30, 6)]
    public void CannonShellBurstsWhereItEndsHurtingAllWithinItsRadius(int level, int sideHealth, int ammo)
    {
        Arm(5, level);
        var turret = Play.Find<EnemyTurretController>("Turret");
        Play.Do("wait 0.6");
        // The test waits until the turret has risen to y ≥ 1.5 before shooting at it.
        Assert.True(turret.transform.position.y >= 1.5f);
        Play.Player.transform.position = new Vector3(-25, 0.5f, -16);
        var side = Target(1, new Vector3(-22, 0.5f, -10.5f));
        Play.Do("press Shoot", "release Shoot", "wait 0.3");
        Assert.Equal(50, turret.getCurrentHealth());
        // At level 1 the side bot is outside the burst and keeps all 80 health. At level 3 the
        // burst reaches it and it loses 50.
        Assert.Equal(sideHealth, side.getCurrentHealth());
        Assert.Equal(25, Named("GenericParticle").Length);
        // The maximum ammo shown is 3 at level 1 and 6 at level 3.
        Assert.Contains("HUD/Ammo: Cannon: 2 / " + ammo, Hud());
    }

    [Theory]
    [InlineData(1, 80)]
    [InlineData(3, 55)]
    public void AirstrikeBeaconCallsFiveHomingMissilesOnWhatItHits(int level, int neighbourHealth)
    {
        Arm(6, level);
        var target = Target(0, new Vector3(0, 0.5f, -4));
        // The neighbour stands 1.5 units east and 1 unit north of the target.
        var neighbour = Target(1, new Vector3(1.5f, 0.5f, -3));
        Play.Do("press Shoot", "release Shoot", "wait 0.5");
        var missiles = Named("AirstrikeMissile").Select(o => o.GetComponent<AirstrikeMissle>()).ToArray();
        Assert.Equal(5, missiles.Length);
        Assert.All(missiles, m => Assert.True(m.transform.position.y > 10));
        // The inline data expect a damage of 5 per missile at level 1 and 0 at level 3.
        Assert.All(missiles, m => Assert.Equal(level == 3 ? 0 : 5, m.getBulletDamage()));
        Play.Do("wait 3");
        Assert.Empty(Named("AirstrikeMissile"));
        // At level 1, five missiles at 5 each take the target from 80 to 55.
        Assert.Equal(55, target.getCurrentHealth());
        Assert.Equal(neighbourHealth, neighbour.getCurrentHealth());

        var stray = Object.Instantiate(Loader.airstrikeMissle, new Vector3(0, 20, -30), Quaternion.identity);
        stray.level = level;
        Play.Do("wait 2.5");
        // The stray missile is launched with no target and is expected to reach a speed of 13
        // after 2.5 s.
        Assert.Equal(13, stray.speed);
    }

    [Fact]
    public void WeaponUpgradeRaisesTheCurrentWeaponUpToLevel3AndFadesIfLeft()
    {
        var gun = Arm(1);
        Touch(Play.Find<WeaponUpgradePickup>("WeaponUpgrade"));
        Assert.Equal(2, gun.shotgun.getWeaponUpgradeLevel());
        // Only the weapon being held is raised, so the Repeater stays at level 1.
        Assert.Equal(1, gun.machineGun.getWeaponUpgradeLevel());
        Assert.Empty(Play.Tagged("WeaponUpgrade"));

        Touch(Object.Instantiate(Loader.weaponUpgrade, Spot + Vector3.forward * 5, Quaternion.identity));
        var left = Object.Instantiate(Loader.weaponUpgrade, Spot + Vector3.forward * 5, Quaternion.identity);
        Touch(left);
        Assert.Equal(3, gun.shotgun.getWeaponUpgradeLevel());
        // Once the Shotgun is at level 3, a further pickup is not taken.
        Assert.True(left != null);

        Play.Do("wait 4.9");
        // Left alone, the pickup is about half faded after roughly 5 s and is gone by roughly 10
        // s.
        Assert.Equal(0.5f, left.weaponUpgradePickup.m.color.a, 1);
        Play.Do("wait 5.2");
        Assert.True(left == null);
    }

    [Fact]
    public void MortarLobsAClusterBombEvery2SecondsThatBurstsIntoTwoRingsOf8()
    {
        Arm(0);
        var post = Play.Tagged("RespawnPoint")[1];
        var mortar = post.AddComponent<Mortar>();
        // The mortar is attached to a respawn point and fired from its position and rotation.
        mortar.Fire(true, post.transform, post.transform.rotation);
        Play.Do("wait 0.5");
        var bomb = Named("cluster_bomb").Single();
        Assert.True(bomb.transform.position.y > 2);

        Play.Do("wait 1.1");
        Assert.True(bomb == null);
        var fragments = Play.Tagged("CollisionBullet").Select(o => o.GetComponent<ClusterController>()).Where(c => c != null).ToArray();
        Assert.Equal(16, fragments.Length);
        Assert.All(fragments, f => Assert.Equal(10, f.getBulletDamage()));
        var speeds = fragments.Select(f => f.rb.velocity).Select(v => (float)System.Math.Round(new Vector2(v.x, v.z).magnitude, 2));
        // Rounding the horizontal speeds to two decimals gives the two rings, at 1 and 2, with 8
        // fragments in each.
        Assert.Equal(new[] { 1f, 2f }, speeds.Distinct().OrderBy(s => s));
        Assert.Equal(8, speeds.Count(s => s == 1f));

        Play.Do("wait 0.5");
        // A new bomb exists about 2.1 s after the first was fired.
        Assert.Single(Named("cluster_bomb"));
    }
}

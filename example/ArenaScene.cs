// Scene 1, "Arena", made in code: the game controller and its HUD, cameras, spawning, the ground, the
// upper platform with its teleporters, the ramp, the map boundary, turrets, pickups, hazards, the pause
// menu and the weapon wheel. README.md lists where everything stands.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Builds the Arena scene in code. Build calls eight builders in a fixed order, and each creates
/// root objects and wires their components' fields to one another, to HUD widgets and to the shared
/// prefabs held in Prefabs. GameController comes first, so its loader, timer, score and text
/// managers and their HUD exist before the later builders run. Prefabs.Build must have run before
/// Build, because spawning, turrets, pickups and hazards copy its static references. Teleporters
/// pairs pads in both directions. Permanent and Timed wrap Prefabs.Pickup, adding either respawn
/// setup or a holder object.
/// </summary>
public static class ArenaScene
{
    /// <summary>
    /// Nine ground-level spots at y 0.5, so a unit-sized body rests on the ground's top face at y
    /// 0. Spawning makes one marker at each spot and numbers them from 1.
    /// </summary>
    public static readonly Vector3[] RespawnPoints =
    {
        new Vector3(-20, 0.5f, -20), new Vector3(0, 0.5f, -20), new Vector3(20, 0.5f, -20),
        new Vector3(-20, 0.5f, 0), new Vector3(20, 0.5f, 0), new Vector3(-20, 0.5f, 20),
        new Vector3(20, 0.5f, 20), new Vector3(-10, 0.5f, -10), new Vector3(10, 0.5f, -10),
    };

    /// <summary>
    /// Host registers this as the second scene, which matches the sceneIndex of 1 that
    /// GameController gives the controller.
    /// </summary>
    public static void Build()
    {
        GameController();
        Cameras();
        Ground();
        Spawning();
        Turrets();
        Pickups();
        Hazards();
        Menus();
    }

    static void GameController()
    {
        // Every manager is added to this one root object tagged GameController, and the
        // controller's fields point at them.
        var go = Make.Object("GameController", null, Vector3.zero, "GameController");
        var controller = go.AddComponent<GameController>();
        controller.sceneIndex = 1;
        controller.loader = go.AddComponent<PrefabLoader>();
        controller.gameManagerTimer = go.AddComponent<GameManagerTimer>();
        controller.scoreManager = go.AddComponent<ScoreManager>();
        controller.uiTextManager = go.AddComponent<UITextManager>();
        controller.uiTextManager.killedBy = ""; // as a scene holds a serialized string

        // The HUD is a root canvas with six labels: current, previous and longest time for the
        // timer, and current, previous and maximum kills for the score. All of them start with
        // Make.Text's empty text.
        var hud = Make.Canvas("HUD").transform;
        controller.gameManagerTimer.textCurrentTime = Make.Text("CurrentTime", hud);
        controller.gameManagerTimer.textPreviousTime = Make.Text("PreviousTime", hud);
        controller.gameManagerTimer.textLongestTime = Make.Text("LongestTime", hud);
        controller.scoreManager.scoreText = Make.Text("Kills", hud);
        controller.scoreManager.previousText = Make.Text("PreviousKills", hud);
        controller.scoreManager.maxText = Make.Text("MaxKills", hud);

        var text = controller.uiTextManager;
        // Each message has a canvas of its own. Host.Screen prints text only when every canvas
        // above it is enabled, so disabling one of these canvases hides just its message.
        text.killedByCanvas = Make.Canvas("KilledByCanvas");
        text.killedByText = Make.Text("KilledBy", text.killedByCanvas.transform);
        text.powerupCanvas = Make.Canvas("PowerupCanvas");
        text.powerupBackground = Make.Object("Background", text.powerupCanvas.transform).AddComponent<UnityEngine.UI.Image>();
        text.powerupText = Make.Text("Powerups", text.powerupCanvas.transform);
    }

    static void Cameras()
    {
        // The camera is 20 up and 10 back, pitched 60 degrees down. Its view line meets the ground
        // about 20 / tan 60 ≈ 11.5 ahead, near z 1.5. Billboards copy the direction this camera
        // faces.
        var main = Make.Object("Main Camera", null, new Vector3(0, 20, -10), "MainCamera");
        main.transform.rotation = Quaternion.Euler(60, 0, 0);
        main.AddComponent<Camera>();
        // The minimap camera sits straight above the centre at height 50, and no rotation is set
        // for it here.
        var miniMap = Make.Object("MiniMap Camera", null, new Vector3(0, 50, 0));
        miniMap.AddComponent<Camera>();
        miniMap.AddComponent<MiniMapCameraController>();
    }

    static void Ground()
    {
        // A 60 by 60 slab centred 0.5 below the origin. Its top face is y 0 and it spans x and z
        // from -30 to 30.
        Make.Solid("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60), new Color(0.3f, 0.6f, 0.3f), "Ground");
        // The platform box spans x -6 to 6, y 5 to 6 and z 16 to 24, so its top face is y 6. It
        // carries the Ground tag as well.
        var platform = Make.Solid("UpperPlatform", null, new Vector3(0, 5.5f, 20), new Vector3(12, 1, 8), new Color(0.5f, 0.5f, 0.6f), "Ground");
        platform.AddComponent<UpperPlatformController>();
        // Pad positions are half a unit above their surface: 0.5 over the ground and 6.5 over the
        // platform top. The top pads at z 18 fall inside the platform's z range of 16 to 24. The
        // second pair, to the left, is the bot-only one.
        Teleporters(new Vector3(0, 0.5f, 10), new Vector3(0, 6.5f, 18), false);
        Teleporters(new Vector3(-8, 0.5f, 10), new Vector3(-4, 6.5f, 18), true);

        // The ramp is only a trigger box with no renderer. It is 4 by 2 by 6 and centred at height
        // 1, so it spans y 0 to 2.
        var ramp = Make.Object("Ramp", null, new Vector3(20, 1, 12));
        Make.Box(ramp, new Vector3(4, 2, 6), true);
        ramp.AddComponent<RampBoundary>();

        // A 70 by 40 by 70 trigger centred at y 5, spanning x and z -35 to 35 and y -15 to 25. It
        // encloses the ground with 5 to spare on each side.
        var boundary = Make.Object("MapBoundary", null, new Vector3(0, 5, 0));
        Make.Box(boundary, new Vector3(70, 40, 70), true);
        boundary.AddComponent<DestroyByBoundary>();
    }

    /// <summary>A bottom pad on the ground and a top pad on the platform, each watching the other's pad. A pad's
    /// transform stands where a vehicle stands on its surface (what it carries arrives there); its box lies on the surface.</summary>
    static void Teleporters(Vector3 bottomAt, Vector3 topAt, bool botOnly)
    {
        // Bot-only pads get " (bots)" added to every object name, which keeps the two pairs' names
        // apart.
        string suffix = botOnly ? " (bots)" : "";
        // Pads are flat 2 by 2 squares, 0.1 thick, made as triggers by the last argument to
        // Make.Solid.
        var pad = new Vector3(2, 0.1f, 2);
        var bottom = Make.Solid("BottomTeleporter" + suffix, null, bottomAt, pad, new Color(0.2f, 0.2f, 1f), "BottomTeleporter", true)
            .AddComponent<BottomTeleportController>();
        var top = Make.Solid("TopTeleporter" + suffix, null, topAt, pad, new Color(0.2f, 0.2f, 1f), "TopTeleporter", true)
            .AddComponent<TopTeleportController>();
        // The chained assignment gives both pads the same offset. A 0.1-thick box centred 0.45
        // down runs from 0.5 to 0.4 below the transform, so with the transform 0.5 above the
        // surface, the box covers the surface up to 0.1.
        bottom.GetComponent<BoxCollider>().center = top.GetComponent<BoxCollider>().center = new Vector3(0, -0.45f, 0);
        // The pads reference each other both ways and carry the same botOnly flag.
        bottom.top = top;
        top.bottom = bottom;
        bottom.botOnly = botOnly;
        top.botOnly = botOnly;
        // Each pad gets a root check box over the other pad. The box is 2 by 1 by 2 and centred
        // 0.5 above that pad's transform, so it covers from the transform's height to one unit
        // above it.
        bottom.topBoundary = Make.Boundary("TopPadCheck" + suffix, null, topAt + new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2));
        top.bottomBoundary = Make.Boundary("BottomPadCheck" + suffix, null, bottomAt + new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2));
    }

    static void Spawning()
    {
        // Markers are named from 1 and all tagged RespawnPoint: entry 0, at (-20, 0.5, -20),
        // becomes "RespawnPoint 1".
        for (int i = 0; i < RespawnPoints.Length; i++)
        {
            var point = Make.Object("RespawnPoint " + (i + 1), null, RespawnPoints[i], "RespawnPoint");
            // Each marker's RespawnContainer gets a 2 by 2 by 2 child trigger centred on the
            // marker, which records who stands there.
            point.AddComponent<RespawnContainer>().respawnCheck = Make.Boundary("RespawnCheck", point.transform, Vector3.zero, new Vector3(2, 2, 2));
        }

        // These fields are copied from Prefabs, so they stay null unless Prefabs.Build ran first.
        var spawner = Make.Object("SpawnManager", null, Vector3.zero, "SpawnManager").AddComponent<ObjectSpawner>();
        spawner.player = Prefabs.player;
        spawner.bot = Prefabs.randomBot;
        spawner.machinegunBot = Prefabs.machineGunBot;
        spawner.shotgunBot = Prefabs.shotgunBot;
        spawner.railgunBot = Prefabs.railgunBot;
        spawner.airstrikeBot = Prefabs.airstrikeBot;
        // Each count is one, one for each of the five bot prefabs above.
        spawner.botCount = 1;
        spawner.repeaterBotCount = 1;
        spawner.shotgunBotCount = 1;
        spawner.railgunBotCount = 1;
        spawner.airstrikeBotCount = 1;
    }

    static void Turrets()
    {
        // A 1 by 3 by 1 pillar at x -25, z -10, centred at y 0, so it spans y -1.5 to 1.5.
        var turret = Make.Solid("EnemyTurret", null, new Vector3(-25, 0, -10), new Vector3(1, 3, 1), new Color(0.6f, 0.1f, 0.6f), "Turret");
        var controller = turret.AddComponent<EnemyTurretController>();
        controller.activityRespawner = Prefabs.spawner;
        controller.deathParticle = Prefabs.particle;
        // This trigger reaches 8 units either side of the turret in x and z, and 4 up and down,
        // and records who stands in it.
        controller.boundary = Make.Boundary("Boundary", turret.transform, Vector3.zero, new Vector3(16, 8, 16));
        // The billboard canvas floats 1.5 above the turret's centre and holds both the health bar
        // and the weapon name label.
        var canvas = Make.Billboard("HealthCanvas", turret.transform, new Vector3(0, 1.5f, 0)).transform;
        controller.healthBar = Make.HealthBar("HealthBar", canvas);
        var gun = Make.Object("Gun", turret.transform, Vector3.zero);
        controller.gunController = gun.AddComponent<TurretGunController>();
        // The fire point sits 0.8 forward along the gun's local z, past the turret's half-width of
        // 0.5.
        controller.gunController.firePoint = Make.Object("FirePoint", gun.transform, new Vector3(0, 0, 0.8f)).transform;
        controller.gunController.weaponName = Make.Text("WeaponName", canvas);

        // This turret mirrors the enemy turret across x 0. Unlike that one, it gets no detection
        // boundary and no weapon name label.
        var spin = Make.Solid("SpinTurret", null, new Vector3(25, -1, -10), Vector3.one, new Color(0.6f, 0.3f, 0.1f), "SpinTurret");
        var spinController = spin.AddComponent<SpinTurretController>();
        spinController.activityRespawner = Prefabs.spawner;
        spinController.deathParticle = Prefabs.particle;
        spinController.healthBar = Make.HealthBar("HealthBar", Make.Billboard("HealthCanvas", spin.transform, new Vector3(0, 1.5f, 0)).transform);
        var spinGun = Make.Object("Gun", spin.transform, Vector3.zero);
        // Its gun controller is reachable only through the Gun child object, because no field on
        // the spin turret controller is set to it.
        spinGun.AddComponent<SpinTurretGunController>().firePoint = Make.Object("FirePoint", spinGun.transform, new Vector3(0, 0, 0.8f)).transform;
    }

    static void Pickups()
    {
        // weapons[i - 1] names the pickup whose weaponIndex is i, so "Shotgun" goes with index 1
        // and "Airstrike" with index 6.
        string[] weapons = { "Shotgun", "Railgun", "Mine Layer", "Shield", "Cannon", "Airstrike" };
        for (int i = 1; i <= 6; i++)
        {
            // The row runs along z -27 in steps of 6: i = 1 gives x -15 and i = 6 gives x 15. Each
            // of these pickups has a respawnTime of 5.
            var pickup = Permanent<WeaponPickup>("WeaponPickup " + weapons[i - 1], new Vector3(-21 + 6 * i, 0.5f, -27), "WeaponPickup", 5);
            pickup.weaponIndex = i;
        }
        // The other permanent pickups line the far edge at z 27: three on the left at x -24, -18
        // and -12, and two on the right at x 12 and 18.
        Permanent<HealPickup>("HealPickup", new Vector3(-24, 0.5f, 27), "HealPickup", 5);
        Permanent<MaxHealthPickup>("MaxHealthPickup", new Vector3(-18, 0.5f, 27), "MaxHealthPickup", 5);
        Permanent<SpeedPickup>("SpeedPickup", new Vector3(-12, 0.5f, 27), "SpeedPickup", 5);
        Permanent<TemporarySpeedPickup>("UnlimitedBoost", new Vector3(12, 0.5f, 27), "UnlimitedBoost", 5);
        Permanent<InvincibilityPickup>("InvulnerabilityPickup", new Vector3(18, 0.5f, 27), "Invulnerability", 5);

        // Each timed pickup is a child of a holder named without the "Pickup" suffix, and the
        // holder's component is pointed back at it, as Prefabs.Holder does for the registered
        // versions.
        var damage = Timed<BulletDamagePickup>("BulletDamage", new Vector3(10, 0.5f, 5), "BulletDamagePickup");
        damage.transform.parent.gameObject.AddComponent<BulletDamage>().bulletDamage = damage;
        var speed = Timed<BulletSpeedPickup>("BulletSpeed", new Vector3(13, 0.5f, 5), "BulletSpeedPickup");
        speed.transform.parent.gameObject.AddComponent<BulletSpeed>().bulletSpeed = speed;
        var rate = Timed<TimeBetweenShotsPickup>("TimeBetweenShots", new Vector3(16, 0.5f, 5), "TimeBetweenShotsPickup");
        rate.transform.parent.gameObject.AddComponent<TimeBetweenShots>().timeBetweenShots = rate;
        // ScrapSpeed's holder is left without a holder component, unlike the other timed pickups
        // here.
        Timed<ScrapSpeedPickup>("ScrapSpeed", new Vector3(19, 0.5f, 5), "ScrapSpeedPickup");
        // This is on the weapon row at z -27, at x -21, six units left of the first weapon pickup
        // at x -15.
        var upgrade = Timed<WeaponUpgradePickup>("WeaponUpgrade", new Vector3(-21, 0.5f, -27), "WeaponUpgrade");
        upgrade.transform.parent.gameObject.AddComponent<WeaponUpgrade>().weaponUpgradePickup = upgrade;
    }

    static T Permanent<T>(string name, Vector3 position, string tag, float respawnTime) where T : PermenantPickupController
    {
        // Permanent pickups are yellow, while timed ones are cyan. The shared ActiveObjectSpawner
        // and a respawn bar on a billboard one unit above are attached below.
        var pickup = Prefabs.Pickup<T>(name, null, position, tag, new Color(0.9f, 0.9f, 0.2f));
        pickup.respawnTime = respawnTime;
        pickup.activityRespawner = Prefabs.spawner;
        pickup.boostBar = Prefabs.PickupBar(pickup.transform);
        return pickup;
    }

    /// <summary>A timed pickup under its holder object, which it removes when taken or faded.</summary>
    static T Timed<T>(string name, Vector3 position, string tag) where T : Component
        => Prefabs.Pickup<T>(name + "Pickup", Make.Object(name, null, position).transform, Vector3.zero, tag, new Color(0.2f, 0.9f, 0.9f));

    static void Hazards()
    {
        // A red trigger wall, 6 wide, at x -27, z -20, spanning y 0 to 2.
        Make.Solid("LaserWall", null, new Vector3(-27, 1, -20), new Vector3(6, 2, 0.5f), Color.red, "LaserWall", true)
            .AddComponent<laserWallController>();

        // The spikes are a solid, untagged 1 by 1 by 4 block resting on the ground.
        Make.Solid("Spikes", null, new Vector3(27, 0.5f, -20), new Vector3(1, 1, 4), Color.grey)
            .AddComponent<SpikeController>();

        // The orb's root holds a 10 by 4 by 10 range trigger for TractionOrbController. Its
        // unit-sized trigger child, Core, carries the damage component.
        var orb = Make.Object("TractionOrb", null, new Vector3(-25, 0.5f, 12));
        orb.AddComponent<TractionOrbController>().tractionBoundary = Make.Boundary("Range", orb.transform, Vector3.zero, new Vector3(10, 4, 10));
        Make.Solid("Core", orb.transform, Vector3.zero, Vector3.one, new Color(0.5f, 0f, 1f), trigger: true)
            .AddComponent<TractionOrbDamageController>();

        // The black wall spans x 27.25 to 27.75 and the fire strip x 25.75 to 27.25, so the fire
        // meets the wall's inner face without overlapping it.
        Make.Solid("UnbreakableWall", null, new Vector3(27.5f, 1, 0), new Vector3(0.5f, 2, 6), Color.black, "UnbreakableWall");
        Make.Solid("Fire", null, new Vector3(26.5f, 1, 0), new Vector3(1.5f, 2, 6), new Color(1f, 0.4f, 0f), trigger: true)
            .AddComponent<UnbreakableWallDamageBoundary>();

        // Like the turrets, the breakable wall is given the shared spawner and death particle.
        var wall = Make.Solid("BreakableWall", null, new Vector3(-10, 1, 5), new Vector3(4, 2, 0.5f), new Color(0.6f, 0.4f, 0.2f), "BreakableWall")
            .AddComponent<BreakableWallController>();
        wall.activityRespawner = Prefabs.spawner;
        wall.deathParticle = Prefabs.particle;

        // A white solid unit cube at x 5, z -5, with the mover component attached.
        Make.Solid("Mover", null, new Vector3(5, 0.5f, -5), Vector3.one, Color.white).AddComponent<mover>();
    }

    static void Menus()
    {
        // Each scene makes its own EventSystem. Host's select command and screen listing go
        // through EventSystem.current.
        Make.Object("EventSystem").AddComponent<EventSystem>();

        var pause = Make.Object("PauseMenu").AddComponent<PauseMenu>();
        // The pause UI is a canvas under the PauseMenu object and starts inactive, so Host's click
        // and select, which see only active objects, cannot reach its buttons until it is shown.
        var pauseUI = Make.Canvas("PauseMenuUI", pause.transform).gameObject;
        pause.pauseMenuUI = pauseUI;
        Make.Text("Title", pauseUI.transform, "Paused");
        // Of the four buttons, only Resume's object is stored on the menu.
        pause.pauseFirstButton = Make.Button("Resume", pauseUI.transform, pause.resumeGame).gameObject;
        Make.Button("Next Level", pauseUI.transform, pause.loadNextLevel);
        Make.Button("Main Menu", pauseUI.transform, pause.loadMenu);
        Make.Button("Quit", pauseUI.transform, pause.quitGame);
        pauseUI.SetActive(false);

        var wheel = Make.Object("WeaponWheel").AddComponent<WeaponWheel>();
        var wheelUI = Make.Canvas("WeaponWheelUI", wheel.transform).gameObject;
        wheel.weaponWheelUI = wheelUI;
        // The seven slots, 0 to 6, cover index 0 as well as the pickups' weapon indices 1 to 6.
        wheel.weaponButtons = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // These buttons get no click listener here. Each one gets a WeaponWheelButton holding
            // its index, plus name, cooldown-bar and level children.
            var button = Make.Button("Weapon " + i, wheelUI.transform);
            var slot = button.gameObject.AddComponent<WeaponWheelButton>();
            slot.weaponIndex = i;
            slot.button = button;
            slot.buttonText = Make.Text("Name", button.transform);
            slot.boostBar = Make.Bar("Cooldown", button.transform, Color.white);
            slot.weaponLevelText = Make.Text("Level", button.transform);
            wheel.weaponButtons[i] = button.gameObject;
        }
        // Slot 0 is the wheel's initial button, and the wheel UI starts inactive like the pause
        // menu.
        wheel.initiallySelectedButton = wheel.weaponButtons[0];
        wheelUI.SetActive(false);
    }
}

// The prefabs, made in code before any scene loads (so they are assets): bullets, hazards, pickups,
// the player, the bots and the ActiveObjectSpawner, registered at the paths PrefabLoader loads.
using TMPro;
using UnityEngine;

/// <summary>
/// Builds every prefab before any scene loads, registering most at Resources paths and keeping
/// typed references in static fields for the scene builders. Build creates the shared
/// ActiveObjectSpawner and particle first, because Living links later objects to them. Bullets, the
/// proximity mine, pickup holders, bots and finally the player follow. Bullet, Holder, Pickup, Bot
/// and Player each return the component their caller needs and leave the object's shape and colour
/// to Make.
/// </summary>
static class Prefabs
{
    public static PlayerController player;
    public static BotController randomBot, machineGunBot, shotgunBot, railgunBot, airstrikeBot;
    public static ActiveObjectSpawner spawner;
    public static GenericParticle particle;

    public static void Build()
    {
        // The spawner is not registered as a resource; it is reached only through this static
        // field.
        spawner = Make.Object("ActiveObjectSpawner").AddComponent<ActiveObjectSpawner>();

        var particleObject = Make.Object("GenericParticle");
        Make.Body(particleObject);
        Make.Paint(particleObject, new Color(1f, 0.5f, 0f));
        // The particle has a gravity-free body and a renderer but no collider.
        particle = particleObject.AddComponent<GenericParticle>();
        Resources.Add("Prefabs/bullets/GenericParticle", particleObject);

        // Only the machine-gun shot's component is kept, because the proximity mine's cluster
        // field points to it.
        var shot = Bullet<MachineGunShotController>("MachineGunShot", 0.3f, "CollisionBullet");
        Bullet<ShotgunShotController>("ShotgunShot", 0.3f, "CollisionBullet");
        Bullet<RailgunShotController>("RailGunShot", 0.4f, "CollisionBullet");
        // Size is the cube's edge length. Bullets are triggers unless trigger: false is passed,
        // and only the two cluster kinds use gravity.
        Bullet<ClusterController>("cluster", 0.3f, "CollisionBullet", gravity: true);
        Bullet<CannonShotController>("CannonShot", 0.5f, "CollisionBullet");
        Bullet<AirstrikeMissle>("AirstrikeMissile", 0.4f, "CollisionBullet");
        // The push-back shot, the beacon, the mine and the cluster bomb carry no tag.
        Bullet<PushBackShotController>("PushBackShot", 1f);
        Bullet<AirstrikeBeacon>("AirstrikeBeacon", 0.4f);
        // The mine is the only bullet with a solid, non-trigger box.
        Bullet<MineController>("Mine", 0.5f, trigger: false);
        Bullet<ClusterBombController>("cluster_bomb", 0.5f, gravity: true);

        // A half-unit trigger cube with a 5 by 2 by 5 detection box around it, registered under
        // Hazards.
        var proximityMine = Make.Solid("ProximityMine", null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), Color.grey, trigger: true);
        Make.Body(proximityMine);
        var mine = proximityMine.AddComponent<ProximityMineController>();
        mine.cluster = shot;
        mine.boundary = Make.Boundary("Boundary", proximityMine.transform, Vector3.zero, new Vector3(5, 2, 5));
        Resources.Add("Prefabs/Hazards/ProximityMine", proximityMine);

        // The lambda links each holder to its child pickup, because every holder type names that
        // field differently.
        Resources.Add("Prefabs/Pickups/ScrapPickups/ScrapHealth",
            Holder<ScrapHealth, ScrapHealthPickup>("ScrapHealth", "ScrapHealthPickup", (h, p) => h.scrapHealthPickup = p).gameObject);
        Resources.Add("Prefabs/Pickups/StatModifiers/BulletDamage",
            Holder<BulletDamage, BulletDamagePickup>("BulletDamage", "BulletDamagePickup", (h, p) => h.bulletDamage = p).gameObject);
        Resources.Add("Prefabs/Pickups/StatModifiers/BulletSpeed",
            Holder<BulletSpeed, BulletSpeedPickup>("BulletSpeed", "BulletSpeedPickup", (h, p) => h.bulletSpeed = p).gameObject);
        Resources.Add("Prefabs/Pickups/StatModifiers/TimeBetweenShots",
            Holder<TimeBetweenShots, TimeBetweenShotsPickup>("TimeBetweenShots", "TimeBetweenShotsPickup", (h, p) => h.timeBetweenShots = p).gameObject);
        // Registered at the WeaponPickup path, but the object holds a WeaponUpgrade whose child is
        // tagged WeaponUpgrade.
        Resources.Add("Prefabs/Pickups/StatModifiers/WeaponPickup",
            Holder<WeaponUpgrade, WeaponUpgradePickup>("WeaponPickup", "WeaponUpgrade", (h, p) => h.weaponUpgradePickup = p).gameObject);
        // Unlike the other holders' pickups, this one also gets a respawn time of 10 and a respawn
        // bar.
        var invulnerability = Holder<Invincibility, InvincibilityPickup>("Invulnerability", "Invulnerability", (h, p) => h.invincibility = p);
        invulnerability.invincibility.respawnTime = 10;
        invulnerability.invincibility.boostBar = PickupBar(invulnerability.invincibility.transform);
        Resources.Add("Prefabs/Pickups/MaxHealth/Invulnerability", invulnerability.gameObject);

        // Indices 0 to 3 fix each bot's gun; the plain Bot, held as randomBot, gets -1.
        machineGunBot = Bot("MachineGunBot", 0);
        shotgunBot = Bot("ShotgunBot", 1);
        railgunBot = Bot("RailgunBot", 2);
        airstrikeBot = Bot("AirstrikeBot", 3);
        randomBot = Bot("Bot", -1);
        // Only three bots are registered. The airstrike bot and the plain bot are reachable only
        // through the static fields, which ArenaScene's spawner reads.
        Resources.Add("Prefabs/Hazards/Bots/MachineGunBot", machineGunBot.gameObject);
        Resources.Add("Prefabs/Hazards/Bots/ShotgunBot", shotgunBot.gameObject);
        Resources.Add("Prefabs/Hazards/Bots/RailgunBot", railgunBot.gameObject);

        // The player is built last and is not registered as a resource.
        player = Player();
    }

    static T Bullet<T>(string name, float size, string tag = null, bool trigger = true, bool gravity = false) where T : Component
    {
        // Bullets are white cubes at the origin with a body, registered by name: "cluster" goes to
        // "Prefabs/bullets/cluster".
        var go = Make.Solid(name, null, Vector3.zero, new Vector3(size, size, size), Color.white, tag, trigger);
        Make.Body(go, gravity);
        var component = go.AddComponent<T>();
        Resources.Add("Prefabs/bullets/" + name, go);
        return component;
    }

    /// <summary>A holder object pointing at its child pickup, which carries the tag and a trigger.</summary>
    static THolder Holder<THolder, TPickup>(string name, string pickupTag, System.Action<THolder, TPickup> link)
        where THolder : Component where TPickup : Component
    {
        var holder = Make.Object(name).AddComponent<THolder>();
        // The child pickup is cyan and named after the holder plus "Pickup": "ScrapHealth" holds
        // "ScrapHealthPickup".
        var pickup = Pickup<TPickup>(name + "Pickup", holder.transform, Vector3.zero, pickupTag, new Color(0f, 1f, 1f));
        link(holder, pickup);
        return holder;
    }

    /// <summary>A pickup: tagged, with a trigger box, a renderer and a body.</summary>
    public static T Pickup<T>(string name, Transform parent, Vector3 position, string tag, Color color) where T : Component
    {
        // Every pickup is a 0.8-unit trigger cube with a gravity-free body.
        var go = Make.Solid(name, parent, position, new Vector3(0.8f, 0.8f, 0.8f), color, tag, true);
        Make.Body(go);
        return go.AddComponent<T>();
    }

    /// <summary>The respawn countdown bar a permanent pickup shows above itself.</summary>
    public static BoostBar PickupBar(Transform pickup)
        => Make.Bar("RespawnBar", Make.Billboard("Canvas", pickup, new Vector3(0, 1, 0)).transform, Color.white);

    static void Living(ActiveObject thing)
    {
        // Bots and the player share the one spawner and the one death particle.
        thing.activityRespawner = spawner;
        thing.deathParticle = particle;
    }

    static BotController Bot(string name, int weaponIndex)
    {
        // A bot is a red unit cube tagged Bot, with a body, a NavMeshAgent and a BotController.
        var go = Make.Solid(name, null, Vector3.zero, Vector3.one, new Color(0.8f, 0.1f, 0.1f), "Bot");
        Make.Body(go);
        var agent = go.AddComponent<UnityEngine.AI.NavMeshAgent>();
        var bot = go.AddComponent<BotController>();
        Living(bot);
        bot.agent = agent;

        var canvas = Make.Billboard("HealthCanvas", go.transform, new Vector3(0, 1.5f, 0));
        bot.healthBar = Make.HealthBar("HealthBar", canvas.transform);
        // This label shares the billboard with the health bar and is handed to the gun controller,
        // not to the bot.
        var weaponName = Make.Text("WeaponName", canvas.transform);

        var gun = Make.Object("Gun", go.transform, Vector3.zero);
        var gunController = gun.AddComponent<BotGunController>();
        gunController.weaponIndex = weaponIndex;
        gunController.firePoint = Make.Object("FirePoint", gun.transform, new Vector3(0, 0, 0.8f)).transform;
        gunController.weaponNameText = weaponName;
        bot.gunController = gunController;

        // Both boundaries are centred on the bot and 4 high. Selection reaches 15 either side in x
        // and z, and shooting reaches 8.
        bot.selectionBoundary = Make.Boundary("SelectionBoundary", go.transform, Vector3.zero, new Vector3(30, 4, 30));
        bot.shootingBoundary = Make.Boundary("ShootingBoundary", go.transform, Vector3.zero, new Vector3(16, 4, 16));
        return bot;
    }

    static PlayerController Player()
    {
        var go = Make.Solid("Player", null, Vector3.zero, Vector3.one, new Color(0.1f, 0.3f, 0.9f), "Player");
        Make.Body(go);
        var player = go.AddComponent<PlayerController>();
        go.AddComponent<PlayerPickupController>();
        Living(player);

        // Gun and GroundCheck are tagged PlayerComponent, unlike the Player root.
        var gun = Make.Object("Gun", go.transform, Vector3.zero, "PlayerComponent");
        player.gunController = gun.AddComponent<WeaponController>();
        player.gunController.firePoint = Make.Object("FirePoint", gun.transform, new Vector3(0, 0, 0.8f)).transform;

        // The check box spans 0.75 to 0.25 below the player's centre. It straddles the cube's
        // bottom face at -0.5 and reaches 0.25 beneath it.
        var ground = Make.Object("GroundCheck", go.transform, new Vector3(0, -0.5f, 0), "PlayerComponent");
        Make.Box(ground, new Vector3(0.8f, 0.5f, 0.8f), true);
        player.boundary = ground.AddComponent<PlayerGroundBoundary>();

        // The HUD canvas is a child of the player prefab, so every copy of the player brings its
        // own.
        var hud = Make.Canvas("HUD", go.transform).transform;
        player.healthBar = Make.HealthBar("HealthBar", hud);
        player.textHealthBar = Make.Text("Health", hud);
        player.boostBar = Make.Bar("BoostBar", hud, new Color(0.9f, 0.8f, 0.1f));
        player.timeBetweenShotsBar = Make.Bar("NextShotBar", hud, Color.white);
        player.textWeaponAmmo = Make.Text("Ammo", hud);
        return player;
    }
}

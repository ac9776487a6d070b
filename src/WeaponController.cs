/*
 * Owns the player's weapons and aiming. Start adds one component per weapon type to this
 * GameObject, puts the machine gun in slot 0 of a seven-slot inventory and publishes all seven
 * weapons in a static array; pickups fill the other slots later. Each FixedUpdate turns toward the
 * aim stick, locks a raycast look point once the aim has held steady, and fires the current
 * weapon. Update copies the accumulated damage, speed and fire-rate modifiers onto whichever
 * weapon is current.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class WeaponController : MonoBehaviour
{
    private float turnSpeedTime;
    private float turnSmoothVelocity;

    private bool isFiring;

    public Transform firePoint;

    public Weapon currentWeapon;
    public Weapon machineGun;
    public Weapon shotgun;
    public Weapon railgun;
    public Weapon mineLayer;
    public Weapon shield;
    public Weapon cannon;
    public Weapon airstrike;

    public int changeWeaponIndex;

    public Weapon[] inventory;
    public static Weapon[] availableWeapons;

    private Quaternion previousRotation;
    private Vector3 previousDirection;

    private Vector3 lookPos;

    private float currentCameraLockTime;
    private float defaultLockTime;

    private bool startedAiming;

    public LayerMask layer;
    private RaycastHit hit;

    private float bulletDamageModifier;
    private float bulletSpeedModifier;
    private float timeBetweenShotModifier;

    private PlayerControls controls;
    private Vector2 aim;

    private void Awake()
    {
        controls = new PlayerControls();
        controls.Player.Aim.performed += ctx => aim = ctx.ReadValue<Vector2>();
        controls.Player.Aim.canceled += ctx => aim = Vector2.zero;
    }

    private void OnEnable()
    {
        controls.Player.Enable();
    }

    private void OnDisable()
    {
        controls.Player.Disable();
    }

    private void Start()
    {
        startedAiming = false;
        // Until a raycast sets it, the look point is the world origin at fire-point height.
        lookPos = new Vector3(0, firePoint.position.y, 0);

        defaultLockTime = 0.1f;
        currentCameraLockTime = defaultLockTime;

        turnSpeedTime = 0.05f;

        machineGun = gameObject.AddComponent(typeof(MachineGun)) as MachineGun;
        machineGun.destroyAfterTime = true;
        machineGun.destroyTimer = 1f;

        shotgun = gameObject.AddComponent(typeof(Shotgun)) as Shotgun;
        railgun = gameObject.AddComponent(typeof(Railgun)) as Railgun;
        mineLayer = gameObject.AddComponent(typeof(MineLayer)) as MineLayer;
        shield = gameObject.AddComponent(typeof(PushBackGun)) as PushBackGun;
        cannon = gameObject.AddComponent(typeof(Cannon)) as Cannon;
        airstrike = gameObject.AddComponent(typeof(Airstrike)) as Airstrike;

        bulletDamageModifier = 1f;
        bulletSpeedModifier = 1f;
        timeBetweenShotModifier = 1f;

        changeWeaponIndex = 0;

        // Index order is fixed: 0 is the machine gun, then shotgun, railgun, mine layer, shield,
        // cannon and airstrike, the same numbers WeaponPickup uses.
        inventory = new Weapon[] { machineGun, null, null, null, null, null, null };
        currentWeapon = inventory[0];
        currentWeapon.setBulletColor(new Color(0f, 0f, 1f));
        currentWeapon.setWeaponOwner("Player");

        availableWeapons = new Weapon[] { machineGun, shotgun, railgun, mineLayer, shield, cannon, airstrike };
    }

    private void Update()
    {
        // Pushed every frame so a newly selected weapon picks up the modifiers within one frame.
        currentWeapon.setBulletDamageModifier(bulletDamageModifier);
        currentWeapon.setBulletSpeedModifier(bulletSpeedModifier);
        currentWeapon.setTimeBetweenShotsModifier(timeBetweenShotModifier);
    }

    private void FixedUpdate()
    {
        // Distance to the last raycast hit, used only for the debug ray.
        float lookDistance = Mathf.Abs((transform.position - hit.point).magnitude);
        Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * lookDistance, Color.yellow);

        Vector3 direction = new Vector3(aim.x, 0.0f, aim.y).normalized;

        if (direction.sqrMagnitude > 0 && !WeaponWheel.showWeaponWheel)
        {
            startedAiming = true;
            currentCameraLockTime -= Time.deltaTime;

            // Yaw from the stick with 0 along +z, e.g. aim (1, 0) gives 90 degrees.
            // SmoothDampAngle then eases toward it over roughly 0.05 s.
            float targetAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelocity, turnSpeedTime);

            Quaternion rotation = Quaternion.Euler(0f, angle, 0f);
            transform.rotation = rotation;

            // The 0.1 s lock timer restarts whenever both the rotation and the stick direction
            // changed this step, so the look point is taken only once the aim has settled.
            if (previousRotation != rotation && previousDirection != direction)
            {
                currentCameraLockTime = defaultLockTime;
            }

            previousDirection = direction;
            previousRotation = rotation;

            if (currentCameraLockTime <= 0)
            {
                // Raycasts against every layer except those in layer.
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity, ~layer))
                {
                    lookPos = hit.point;
                }
                // Setting -1 keeps the timer at or below zero, so the look point is refreshed
                // every step until the aim changes again.
                currentCameraLockTime = -1f;
            }
        } else if (startedAiming)
        {
            // With the stick released, the weapon keeps facing the last locked point.
            transform.LookAt(lookPos);
            currentCameraLockTime = defaultLockTime;
        }

        if (!WeaponWheel.showWeaponWheel)
        {
            // Fire runs every physics step with the trigger state, held or not, except while the
            // wheel is open.
            currentWeapon.Fire(isFiring, firePoint, transform.rotation);
        }
    }

    public void changeWeapon(int index)
    {
        // An empty slot or the already-selected weapon leaves the choice unchanged, but colour and
        // owner are set either way.
        if (inventory[index] != null && currentWeapon != inventory[index])
        {
            currentWeapon = inventory[index];
            changeWeaponIndex = index;
            WeaponWheel.currentIndex = index;
        }
        currentWeapon.setBulletColor(new Color(0f, 0f, 1f));
        currentWeapon.setWeaponOwner("Player");
    }

    public Weapon getCurrentWeapon()
    {
        return currentWeapon;
    }

    public void setIsFiring(bool firing)
    {
        isFiring = firing;
    }

    public bool getIsFiring()
    {
        return isFiring;
    }

    public void setLookPosition(Vector3 pos)
    {
        lookPos = pos;
    }

    public float getBulletDamageModifier()
    {
        return bulletDamageModifier;
    }

    public float getBulletSpeedModifier()
    {
        return bulletSpeedModifier;
    }

    public float getTimeBetweenShotsModifier()
    {
        return timeBetweenShotModifier;
    }

    /// <summary>
    /// These setters add or subtract a delta instead of assigning, e.g. a 0.25 damage pickup turns
    /// 1 into 1.25.
    /// </summary>
    public void setBulletDamageModifier(float mod)
    {
        bulletDamageModifier += mod;
    }

    public void setBulletSpeedModifier(float mod)
    {
        bulletSpeedModifier += mod;
    }

    public void setTimeBetweenShotsModifier(float mod)
    {
        timeBetweenShotModifier -= mod;
    }
}

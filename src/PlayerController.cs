/*
 * Drives the player. Input callbacks store the latest stick and button states, Update turns them
 * into firing, boost, death and post-respawn timing, FixedUpdate moves the Rigidbody, and
 * LateUpdate moves the camera and refreshes bars and text. Health values and the death and respawn
 * calls come from the ActiveObject base, while the timer, score and text managers are taken in
 * Start from the object tagged GameController. Speed has three layers: updatedMaxSpeed is the base
 * raised by pickups, currentSpeed is that base or its double while boosting, and rampSpeedMod is
 * added on top when moving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using TMPro;

public class PlayerController : ActiveObject
{
    private PlayerControls controls;
    private Vector2 move;

    private Rigidbody rigidBody;

    private bool godMode;

    private int defaultMaxSpeed;
    private int updatedMaxSpeed;
    private int currentSpeed;
    public int rampSpeedMod;

    private float totalBoost;
    private float currentBoost;
    private float boostUsageMod;
    private float boostRechargeMod;
    private int boostSpeedMod;

    private bool tryingToBoost;
    private bool boostAvailable;
    public bool unlimitedBoost;

    public WeaponController gunController;
    public TextMeshProUGUI textCurrentSpeed;
    public TextMeshProUGUI textWeaponAmmo;
    public TextMeshProUGUI textPickupStats;
    public TextMeshProUGUI textHealthBar;

    public float bulletDamageMod;
    public float bulletSpeedMod;
    public float timeBetweenShotsMod;

    private float repsawnActionDelayTimer;
    private float defaultMoveDelay;

    private float totalInvincibilityFrameDuration;

    private bool respawnMoveDelay;
    private bool hasJustSpawned;
    private bool canBeDamaged;

    private Camera mainCamera;
    public HealthBar healthBar;
    public BoostBar boostBar;
    public BoostBar timeBetweenShotsBar;
    public GameManagerTimer timer;
    public UITextManager uiTextManager;
    public ScoreManager scoreManager;
    
    private GameController gameController;

    public LayerMask layerMask;
    private RaycastHit m_Hit;

    private Collider hitCollider;

    private bool changing;
    private bool triggerInput;

    public PlayerGroundBoundary boundary;

    private void Awake()
    {
        // Each callback only records state, and the update methods read these fields every frame.
        // ChangeWeapon press and release map to changeWeapon(true) and changeWeapon(false).
        controls = new PlayerControls();
        controls.Player.Move.performed += ctx => move = ctx.ReadValue<Vector2>();
        controls.Player.Move.canceled += ctx => move = Vector2.zero;

        controls.Player.Shoot.performed += ctx => triggerInput = ctx.ReadValueAsButton();
        controls.Player.Shoot.canceled += ctx => triggerInput = false;

        controls.Player.ChangeWeapon.performed += ctx => changeWeapon(true);
        controls.Player.ChangeWeapon.canceled += ctx => changeWeapon(false);

        controls.Player.Boost.performed += ctx => tryingToBoost = ctx.ReadValueAsButton();
        controls.Player.Boost.canceled += ctx => tryingToBoost = false;

        controls.Player.GodMode.performed += ctx => godMode = !godMode;

        canBeDamaged = true;

        // Toggles a static flag shared with the pause menu, so the press affects the whole game.
        controls.Player.OpenMenu.performed += ctx => { PauseMenu.isGamePaused = !PauseMenu.isGamePaused; };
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
        // Start needs objects tagged GameController and MainCamera in the scene. The score is
        // reset to zero here, so each new player instance starts a fresh score.
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

        timer = gameController.gameManagerTimer;
        timer.currentlyActive = true;

        scoreManager = gameController.scoreManager;
        scoreManager.score = 0;
        scoreManager.currentlyActive = true;

        uiTextManager = gameController.uiTextManager;

        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        rigidBody = GetComponent<Rigidbody>();

        godMode = false;

        defaultMaxSpeed = 6;
        updatedMaxSpeed = defaultMaxSpeed;
        currentSpeed = updatedMaxSpeed;
        rampSpeedMod = 0;

        // Boost pool of 75 units, drained at 20 per second and refilled at 25 per second, so a
        // full pool lasts 3.75 s and an empty one takes 3 s to refill.
        totalBoost = 75;
        currentBoost = totalBoost;
        boostUsageMod = 20;
        boostRechargeMod = 25;
        boostSpeedMod = 2;

        tryingToBoost = false;
        boostAvailable = true;
        unlimitedBoost = false;

        // After spawning, movement waits 0.05 s, and damage immunity then lasts until 0.5 s after
        // spawn (see the timer logic in Update).
        defaultMoveDelay = 0.05f;
        repsawnActionDelayTimer = defaultMoveDelay;
        totalInvincibilityFrameDuration = 0.5f;
        respawnMoveDelay = true;
        hasJustSpawned = false;

        respawnTime = 2f;

        defaultMaxHealh = 100;
        currentMaxHealth = defaultMaxHealh;
        currentHealth = currentMaxHealth;

        bulletDamageMod = 1f;
        bulletSpeedMod = 1f;
        timeBetweenShotsMod = 1f;

        healthBar.setMaxHealth(defaultMaxHealh);
        boostBar.setMaxValue(totalBoost);

        hitCollider = GetComponent<Collider>();
    }

    private void FixedUpdate()
    {
        // Movement needs the respawn delay to be over, the weapon wheel closed and the ground
        // boundary reporting contact; otherwise velocity is left to physics.
        if (!respawnMoveDelay && !WeaponWheel.showWeaponWheel && boundary.isGrounded)
        {
            Vector3 direction;
            // On a ramp the x input is dropped, so movement runs along the z axis only.
            if (RampBoundary.isOnARamp)
            {
                direction = new Vector3(0, 0, move.y);
            } else
            {
                direction = new Vector3(move.x, 0.0f, move.y);
            }
            
            if (direction.sqrMagnitude > 0)
            {
                // With a 0.02 s physics step the factor is 0.2, so each step closes a fifth of the
                // remaining angle.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 10f);
                if (gameController.useVelocity)
                {
                    // Velocity is overwritten, including its vertical part. For example, full
                    // stick right with currentSpeed 6 and no ramp bonus gives (6, 0, 0), or (12,
                    // 0, 0) while boosting.
                    rigidBody.velocity = (direction * (currentSpeed + rampSpeedMod));
                }
            }
            else
            {
                // With no input the player stops at once instead of coasting.
                rigidBody.velocity = new Vector3(0, 0, 0);
            }
        }
    }

    private void LateUpdate()
    {
        updateCamera();
        // The shot-cooldown bar is rescaled every frame because the current weapon can change.
        timeBetweenShotsBar.setMaxValue(gunController.currentWeapon.getTimeBetweenShots());
        timeBetweenShotsBar.setValue(gunController.currentWeapon.getTimeToNextShot());

        if (!unlimitedBoost)
        {
            // Yellow fill for a normal pool, white while unlimited boost is on.
            boostBar.fill.color = new Color(0.9f, 0.8f, 0.1f);
        } else
        {
            boostBar.fill.color = new Color(1f, 1f, 1f);
        }
        boostBar.setValue(currentBoost);
        updateUI();
    }

    private void Update()
    {
        gunController.setIsFiring(triggerInput);

        // While the player cannot be damaged, the health bar is drawn white instead of being
        // updated with the health value.
        if (!canBeDamaged)
        {
            healthBar.fill.color = new Color(1f, 1f, 1f);
        }
        else
        {
            healthBar.setHealth(currentHealth);
        }
        
        Boost();

        // Death is checked every frame, and god mode skips it even at zero or negative health. The
        // killer and run time are recorded, and the timer and score stop, before
        // killAndRespawnPlayer runs.
        if (!godMode && currentHealth <= 0)
        {
            uiTextManager.killedBy = getLastDamagedBy();
            uiTextManager.zeroPowerupTimers();
            timer.currentlyActive = false;
            timer.recordTime = true;
            scoreManager.currentlyActive = false;
            killAndRespawnPlayer();
        }

        // Trace with the Start values: the timer counts 0.05 down to 0 with movement locked.
        // hasJustSpawned then keeps it counting toward -0.45 with damage disabled, which ends
        // immunity 0.5 s after spawn. Finally the timer resets to 0.05.
        if (respawnMoveDelay)
        {
            if (repsawnActionDelayTimer > 0)
            {
                repsawnActionDelayTimer -= Time.deltaTime;
            } else
            {
                respawnMoveDelay = false;
                hasJustSpawned = true;
            }
        } else
        {
            if (hasJustSpawned)
            {
                if (repsawnActionDelayTimer > (0 - (totalInvincibilityFrameDuration - defaultMoveDelay)))
                {
                    canBeDamaged = false;
                    repsawnActionDelayTimer -= Time.deltaTime;
                } else
                {
                    hasJustSpawned = false;
                    canBeDamaged = true;
                    repsawnActionDelayTimer = defaultMoveDelay;
                }
            }
        }

        
    }

    private void changeLevel()
    {
        SceneManager.LoadScene(gameController.sceneIndex);
    }

    private void changeWeapon(bool change)
    {
        // Opening is ignored while firing, and both are ignored while paused; a release without a
        // matching press does nothing because of the changing flag.
        if ((!change || !gunController.getIsFiring()) && !PauseMenu.isGamePaused)
        {
            if (change)
            {
                changing = true;

                WeaponWheel.showWeaponWheel = true;
            }
            else if (changing)
            {
                WeaponWheel.showWeaponWheel = false;

                // The wheel's selection is read only on release, and WeaponController.changeWeapon
                // ignores an empty slot.
                var index = WeaponWheel.newIndex;
                gunController.changeWeapon(index);

                changing = false;
            }
        }
    }

    /// <summary>
    /// Runs every Update. Unlimited boost refills the pool to full each frame. Otherwise boosting
    /// needs boostAvailable, and holding the button while the pool is unavailable still recharges
    /// it.
    /// </summary>
    private void Boost()
    {
        if (tryingToBoost)
        {
            if (unlimitedBoost)
            {
                currentBoost = totalBoost;
                useBoost();
            }
            else if (boostAvailable)
            {
                useBoost();
            }
            else
            {
                rechargeBoost();
            }
        }
        else
        {
            rechargeBoost();
        }
    }

    /// <summary>
    /// Any recharge step below full clears boostAvailable. So after letting go mid-boost, the pool
    /// must refill completely to 75 before boosting works again, and it is then clamped to exactly
    /// totalBoost.
    /// </summary>
    private void rechargeBoost()
    {
        currentSpeed = updatedMaxSpeed;
        if (currentBoost < totalBoost)
        {
            boostAvailable = false;
            currentBoost += Time.deltaTime * boostRechargeMod;
        } else
        {
            currentBoost = totalBoost;
            boostAvailable = true;
        }
    }

    private void useBoost()
    {
        if (currentBoost > 0)
        {
            if (!unlimitedBoost)
            {
                currentBoost -= (Time.deltaTime * boostUsageMod);
            }
            // Boost doubles the base speed, e.g. 6 becomes 12, and any pickup raises to
            // updatedMaxSpeed are doubled too.
            currentSpeed = updatedMaxSpeed * boostSpeedMod;
        }
        else
        {
            // Once the pool hits zero it stays unavailable until rechargeBoost fills it back up.
            boostAvailable = false;
            currentSpeed = updatedMaxSpeed;
        }
    }
    
    public void killAndRespawnPlayer()
    {
        explodeOnDeath();
        setInactiveAndBeginRespawnTimer(Quaternion.Euler(0f, 0f, 0f));
    }

    public bool canPlayerBeDamaged()
    {
        return canBeDamaged;
    }

    public void setPlayerCanBeDamaged(bool damageable)
    {
        canBeDamaged = damageable;
    }

    public void setUpdatedMaxSpeed(int speed)
    {
        updatedMaxSpeed = speed;
    }

    public int getUpdatedMaxSpeed()
    {
        return updatedMaxSpeed;
    }

    public void setCurrentSpeed(int speed)
    {
        currentSpeed = speed;
    }

    public int getCurrentSpeed()
    {
        return currentSpeed;
    }

    public int getDefaultMaxSpeed()
    {
        return defaultMaxSpeed;
    }

    public void setDefaultMaxSpeed(int speed)
    {
        defaultMaxSpeed = speed;
    }

    public void setTryingToBoost(bool boost)
    {
        tryingToBoost = boost;
    }

    public Rigidbody getRigidBody()
    {
        return rigidBody;
    }

    /// <summary>
    /// Speed magnitude rounded to whole units, e.g. 11.6 becomes 12.
    /// </summary>
    public int getPlayerVelocity()
    {
        return (int)Mathf.Round(rigidBody.velocity.magnitude);
    }

    private void updateUI()
    {
        // The Repeater is shown with unlimited ammo. Other weapons show current and max ammo as
        // "Name: 3 / 10".
        textWeaponAmmo.text = (gunController.getCurrentWeapon().getWeaponName().Equals("Repeater"))
            ? gunController.getCurrentWeapon().getWeaponName() + ": Unlimited"
            : gunController.getCurrentWeapon().getWeaponName() + ": " + gunController.getCurrentWeapon().getCurrentAmmo().ToString() + " / " + gunController.getCurrentWeapon().getMaxAmmo().ToString();

        textHealthBar.text = currentHealth.ToString() + "/" + currentMaxHealth.ToString();
    }

    private void updateCamera()
    {
        // Fixed offset of 20 units above and 10 behind the player on z, with the camera's rotation
        // untouched.
        mainCamera.transform.position = transform.position + new Vector3(0, 20, -10);
    }

    private bool isGrounded()
    {
        // Casts a box of half the collider's height straight down for up to 1 unit against
        // layerMask. Hits farther than 0.75 count as not grounded.
        bool hit = Physics.BoxCast(hitCollider.bounds.center, new Vector3(hitCollider.bounds.extents.x, hitCollider.bounds.extents.y / 2, hitCollider.bounds.extents.z), Vector3.down, out m_Hit, transform.rotation, 1f, layerMask);
        if (hit)
        {
            if (m_Hit.distance > 0.75f)
            {
                return false;
            }
            return true;
        } else
        {
            return false;
        }
    }
}

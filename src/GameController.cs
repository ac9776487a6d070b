/*
 * Keeps shared references that other components reach through the object tagged GameController,
 * and raises bot difficulty over the player's run. Every thirty rounded seconds of the player
 * timer, each bot's active weapon gets stronger, and at second one every bot is reset to the
 * starting modifiers.
 */
using UnityEngine;


// this empty gameobject class is used to store other game objects and check game conditions
public class GameController : MonoBehaviour
{
    public GameManagerTimer gameManagerTimer;
    public PrefabLoader loader;
    public ScoreManager scoreManager;
    public UITextManager uiTextManager;
    public int sceneIndex;
    public bool useVelocity = true;

    public float initialBotDamageModifier = 0.8f;
    public float initialBotFireRateModifier = 1.15f;
    public Vector3 botRegroupPoint = new Vector3(0, 0, 0);

    private int time;
    private float maxDamageIncrease;
    private float maxFireRate;
    private float damageIncrease;
    private float fireRateIncrease; 

    void Start()
    {
        maxDamageIncrease = 1.5f;
        maxFireRate = 0.75f;
        damageIncrease = 0.1f;
        fireRateIncrease = 0.05f;
        time = 0;
    }

    void Update()
    {
        // this ramps up the bot difficulty as the player progress gets further
        GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
        // Many frames round to the same second, so time holds the last second handled and stops
        // the change from repeating within it.
        int currentTime = (int)(Mathf.Round(gameManagerTimer.currentPlayerTime));
        if(currentTime % 30 == 0 && time != currentTime){
            foreach (GameObject bot in bots){
                Weapon botWeapon = bot.GetComponent<BotController>().gunController.activeWeapon;
                // Damage grows by 0.1 until it reaches 1.5; only then does time between shots drop
                // by 0.05, never below 0.75, e.g. 1.15 to 1.10.
                if(botWeapon.getBulletDamageModifier() < maxDamageIncrease){
                    botWeapon.setBulletDamageModifier(botWeapon.getBulletDamageModifier() + damageIncrease);
                }
                else if(botWeapon.getTimeBetweenShotsModifier() - fireRateIncrease >= maxFireRate){
                    botWeapon.setTimeBetweenShotsModifier(botWeapon.getTimeBetweenShotsModifier() - fireRateIncrease);
                }
            }
            time = currentTime;
        }else if(currentTime == 1 && time != currentTime){
           foreach (GameObject bot in bots){
                Weapon botWeapon = bot.GetComponent<BotController>().gunController.activeWeapon;
                botWeapon.setBulletDamageModifier(initialBotDamageModifier);
                botWeapon.setTimeBetweenShotsModifier(initialBotFireRateModifier);
            }
            time = currentTime; 
        }
    }
}

using UnityEngine;
using TMPro;
using UnityEngine.UI;

// this object manages all text that is displayed on the screen
public class UITextManager : MonoBehaviour
{
    // references to text objects
    public TextMeshProUGUI killedByText;
    public TextMeshProUGUI powerupText;
    // canvases with kill and powerup texts
    public Canvas killedByCanvas;
    public Canvas powerupCanvas;
    // background used to fit amount of text
    public UnityEngine.UI.Image powerupBackground;
    // who killed the player, this gets set by the player
    public string killedBy;
    // cooldowns for display timers
    public float invunTimer;
    public float boostTimer;
    private string boostString;
    public string invunString;
    // amount of active powerups
    public int currentlyActivePowerupCount;

    // Start is called before the first frame update
    void Start()
    {
        this.invunTimer = 0;
        this.boostTimer = 0;
        this.boostString = "";
        this.invunString = "";
        this.currentlyActivePowerupCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // keep the text background fitted to all texts
        powerupBackground.rectTransform.sizeDelta = new Vector2(
            powerupBackground.rectTransform.rect.width,
            100 * this.currentlyActivePowerupCount
        );

        // if a player is null, then display the who killed text
        if(GameObject.FindGameObjectWithTag("Player") != null){
            killedByCanvas.enabled = false;
        }else{
            killedByCanvas.enabled = true;
            killedByText.text = "Killed by: " + killedBy.ToString();
        }

        // increment cooldown timers
        if(this.invunTimer > 0){
            this.invunTimer -= Time.deltaTime;
            // Shown rounded, so a timer at 0.4 seconds already reads 0.
            this.invunString = "Invulnerability: " + Mathf.Round(this.invunTimer).ToString() + "\n";
        }
        else{
            this.invunString = "";
        }
        if(this.boostTimer > 0){
            this.boostTimer -= Time.deltaTime;
            this.boostString = "Unlimited Boost: " + Mathf.Round(this.boostTimer).ToString() + "\n";
        }
        else{
            this.boostString = "";
        }
        // reset the text bvased of the active cooldowns
        powerupText.text = this.invunString + this.boostString;

        // disable the powerup canvas if it is not needed
        if(this.boostTimer <= 0 && this.invunTimer <= 0){
            this.powerupCanvas.enabled = false;
        }else{
            this.powerupCanvas.enabled = true;
        }
    }

    // this checks for text names and sets them based off the cooldowns
    // which other classes can pass into a function to easily set powerup text
    public void setPowerupAndTimer(string powerup, float time){
        // Any name other than this exact string sets the invulnerability timer.
        if(powerup == "Unlimited Boost"){
            this.boostTimer = time;
        }
        else{
            this.invunTimer = time;
        }
    }

    /// <summary>
    /// Hides both timers on the next frame since the canvas turns off when both are at or below
    /// zero.
    /// </summary>
    public void zeroPowerupTimers(){
        this.invunTimer = 0;
        this.boostTimer = 0;
    }
}

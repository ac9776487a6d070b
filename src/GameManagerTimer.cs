using UnityEngine;
using TMPro;

// this game object is a timer that tracks current player progress, the previous player progress, and the longest player progress
public class GameManagerTimer : MonoBehaviour
{
    // references to text objects
    public TextMeshProUGUI textCurrentTime;
    public TextMeshProUGUI textPreviousTime;
    public TextMeshProUGUI textLongestTime;

    // total game timer
    public float worldTimer;
    // current timer
    public float currentPlayerTime;
    // previous timer
    public float previousplayerTime;
    // longest timer 
    public float longestPlayerTime;

    // is the timer currently running
    public bool currentlyActive;
    // flag that is set when the previous timer and longest timer need to be updated
    public bool recordTime;

    void Start()
    {
        worldTimer = 0;
        currentPlayerTime = 0;
        previousplayerTime = currentPlayerTime;
        longestPlayerTime = currentPlayerTime;
        currentlyActive = true;
    }

    // Update is called once per frame
    void Update()
    {
        // World time runs always, even while the player is dead.
        worldTimer += Time.deltaTime;
        // if the timer is active, increment time
        if(currentlyActive == true){
            // Only runs while active; death is signalled by clearing currentlyActive and setting
            // recordTime.
            currentPlayerTime += Time.deltaTime;
        }
        // this is set when a player dies, this is to update the previous timer and longest timer
        else if(recordTime == true){
            // Done once per death: recordTime is cleared below, so the current time is saved,
            // compared with the best and zeroed a single time.
            previousplayerTime = currentPlayerTime;
            if(currentPlayerTime > longestPlayerTime){
                longestPlayerTime = currentPlayerTime;
            }
            currentPlayerTime = 0;
            recordTime = false;
        }

        // update text timers
        updateUI();
    }

    private void updateUI(){
        // Times are shown rounded to whole seconds.
        textCurrentTime.text = "Current Time: " + Mathf.Round(currentPlayerTime).ToString();
        textPreviousTime.text = "Previous Time: " + Mathf.Round(previousplayerTime).ToString();
        textLongestTime.text = "Longest Time: " + Mathf.Round(longestPlayerTime).ToString();
    }
}

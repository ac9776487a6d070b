using UnityEngine;
using TMPro;

// this game object keeps track of the current, previous, and highest number of kills by the player
public class ScoreManager : MonoBehaviour
{
    // references to text objects
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI previousText;
    public TextMeshProUGUI maxText;

    /// <summary>
    /// Kills in the current life; previous and max are updated from it while inactive.
    /// </summary>
    public int score;
    public int previous;
    public int max;

    // is the score currently active
    public bool currentlyActive;

    void Start()
    {
        score = 0;
        previous = score;
        max = score;
    }

    // Update is called once per frame
    void Update()
    {
        // controls reset of score once player dies
        if(!currentlyActive){
            previous = score;
            if(score > max){
                max = score;
            }
        }
        updateUI();
    }

    private void updateUI(){
        scoreText.text = "Bots Kills: " + score.ToString();
        previousText.text = "Previous Kills: " + previous.ToString();
        maxText.text = "Max Kills: " + max.ToString();
    }

    // box all functions used by other objects to increment and get the current score
    public void incrementScore(int score){
        // Adds the given amount rather than one, so callers choose the kill value.
        this.score += score;
    }

    public int getScore(){
        return score;
    }
}

using System.Collections.Generic;
using UnityEngine;

// this is the main script which handles player and bot spawining
public class ObjectSpawner : MonoBehaviour
{
    // respective enemy boss prefabs
    public BotController bot;
    public BotController machinegunBot;
    public BotController shotgunBot;
    public BotController railgunBot;
    public BotController airstrikeBot;
    // amount of ocrrponding enemy bosses to spawn
    public int shotgunBotCount;
    public int railgunBotCount;
    public int repeaterBotCount;
    public int airstrikeBotCount;
    // number of bots and players to spawn
    public int botCount = 1;
    public int playerCount = 1;
    // player prefabs
    public PlayerController player;
    // spawn points that are found in the scene
    public GameObject[] spawnPoints;
    // chose spawn numbers
    private List<int> chosenNumbers;

    // Start is called before the first frame update
    void Start()
    {
        // delcare and get spawn points
        chosenNumbers = new List<int>();
        // Spawn points come from the scene by tag, overriding anything set in the inspector.
        spawnPoints = GameObject.FindGameObjectsWithTag("RespawnPoint");

        // initial spawning of objects
        spawnInitialPlayers(playerCount);
        // Players are placed first, so they take spawn points before bots.
        spawnInitialBots(botCount);
    }

    // function used to spawn players that takes the number of players needed
    public void spawnInitialPlayers(int numberOfPlayers){
        for(int i = 0; i < numberOfPlayers; i++){
            Instantiate(player, getInitialSpawnPointPosition(spawnPoints), player.transform.rotation);
        }
    }

    // used to spawn bots that takes the number of bots needed
    public void spawnInitialBots(int numberOfBots){
        for(int i = 0; i < numberOfBots; i++){
            Instantiate(bot, getInitialSpawnPointPosition(spawnPoints), bot.transform.rotation);
        }
        for(int i = 0; i < repeaterBotCount; i++){
            Instantiate(machinegunBot, getInitialSpawnPointPosition(spawnPoints), machinegunBot.transform.rotation);
        }
        for(int i = 0; i < shotgunBotCount; i++){
            Instantiate(shotgunBot, getInitialSpawnPointPosition(spawnPoints), shotgunBot.transform.rotation);
        }
        for(int i = 0; i < railgunBotCount; i++){
            Instantiate(railgunBot, getInitialSpawnPointPosition(spawnPoints), railgunBot.transform.rotation);
        }
        for(int i = 0; i < airstrikeBotCount; i++){
            Instantiate(airstrikeBot, getInitialSpawnPointPosition(spawnPoints), airstrikeBot.transform.rotation);
        }
    }

    // get a random spawn point at the start of the game so that there are no repeats
    private Vector3 getInitialSpawnPointPosition(GameObject[] spawnPoints){
        // Retries by recursion until an unused index is found; if the total of players and bots
        // exceeds the number of spawn points this never ends.
        int randNum = Random.Range(0, spawnPoints.Length);
        // if the number has already been chosen randomly get a new one
        if(!chosenNumbers.Contains(randNum)){
            chosenNumbers.Add(randNum);
        }else{
            return getInitialSpawnPointPosition(spawnPoints);
        }
        return spawnPoints[randNum].transform.position;
    }

    // this is used to get a respawn point once an object dies
    // it checks to make sure an object is not spawning where another player or bot is standing
    public Vector3 getRespawnPointPosition(GameObject[] spawns){
        int randomNumber = Random.Range(0, spawns.Length);
        // Each spawn point needs a RespawnContainer whose boundary reports who stands on it.
        TurretBoundaryController respawnBoundary = spawns[randomNumber].GetComponent<RespawnContainer>().respawnCheck;
        // An occupied point is retried recursively; if every point stays occupied the recursion
        // does not end.
        if(respawnBoundary.getTargetedBot() != null || respawnBoundary.getTargetedPlayer() != null){
            return getRespawnPointPosition(spawns);
        }
        return spawns[randomNumber].transform.position;
    }
}

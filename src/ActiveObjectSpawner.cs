/*
 * Counts down a delay, then re-creates a stored object as a new instance and destroys both the
 * stored original and this spawner's own GameObject. respawnObject supplies the object, delay,
 * position and rotation, and must run before the countdown first reaches zero. A position equal to
 * (-100, -100, -100) makes it ask ObjectSpawner to pick among objects tagged RespawnPoint instead.
 */
using UnityEngine;

public class ActiveObjectSpawner : MonoBehaviour
{
    private bool isObjectDead;
    private GameObject objectToRespawn;
    private float respawnTime;
    private Quaternion rotation;
    private Vector3 position;

    private void Start()
    {
        isObjectDead = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isObjectDead)
        {
            if (respawnTime > 0)
            {
                respawnTime -= Time.deltaTime;
            }
            else
            {
                // Activated first because Instantiate copies the source's active state, so the new
                // instance starts active.
                objectToRespawn.SetActive(true);
                if (position.Equals(new Vector3(-100f, -100f, -100f)))
                {
                    Instantiate(objectToRespawn, selectRespawnPoint(), rotation);
                } else
                {
                    Instantiate(objectToRespawn, position, rotation);
                }
                Destroy(objectToRespawn);
                Destroy(gameObject);
            }
        }
    }
    public void respawnObject(GameObject objectToRespawn, Vector3 pos, float respawnTime, Quaternion r)
    {
        isObjectDead = true;
        this.objectToRespawn = objectToRespawn;
        this.respawnTime = respawnTime;
        rotation = r;
        position = pos;

    }

    private Vector3 selectRespawnPoint()
    {
        ObjectSpawner spawner = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<ObjectSpawner>();
        GameObject[] points = GameObject.FindGameObjectsWithTag("RespawnPoint");

        return spawner.getRespawnPointPosition(points);
    }
}

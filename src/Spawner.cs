/*
 * Spawns networked robots at this object's position and rotation at a fixed pace. Other code adds
 * to Queue, and a coroutine started in Start checks every spawnDelay seconds (1). While the queue
 * is positive, each check spawns one robot and lowers the queue by one.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

    protected RobotController robotController;
    protected Transform tr;

    [SerializeField] private int spawnArea;
    protected int queue;

    protected GameObject[] robots;

    //delay between each spawn event
    protected float spawnDelay = 1f;

    public int SpawnArea{
        get{
            return spawnArea;
        }
    }

    /// <summary>
    /// Assigning to Queue adds the value rather than replacing it, so Queue = -1 removes one entry
    /// and Queue = 3 adds three.
    /// </summary>
    public int Queue{
        get{
            return queue;
        }
        set{
            queue += value;
        }
    }

    private void Start () {
        tr = transform;
        robotController = GameObject.FindGameObjectWithTag("Controller").GetComponent<RobotController>();
        if(robotController == null){
            Debug.LogError("Controller not found by spawner!");
        }
        StartCoroutine(SpawnLoop());
    }

    private System.Collections.IEnumerator SpawnLoop(){
        while(true){
            yield return new WaitForSeconds(spawnDelay);
            //If queue isn't empty
            if(Queue > 0){
                SpawnEnemy();
                Queue = -1;
            }
        }
    }

    /// <summary>
    /// Non-master clients return without spawning, yet SpawnLoop still decrements their queue, so
    /// every client's count drains at the same rate.
    /// </summary>
    private void SpawnEnemy () {
        //If not master client, do not do anything
        if(!PhotonNetwork.isMasterClient){ return; } 

        PhotonNetwork.InstantiateSceneObject("Robot", tr.position, tr.rotation, 0, null);
    }
}

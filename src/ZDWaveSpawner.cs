/*
 * Spawns zombie waves around this object's position. Start calls Spawn, which retries later while
 * ZombieData refuses spawning and otherwise runs PerformSpawn. In bunker defense mode,
 * PerformSpawn builds a shuffled list of types from diffculty, creates them one by one, raises
 * diffculty and schedules Spawn again, so waves repeat at random intervals. ForceSpawn creates a
 * given set of types at once, outside that cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZDWaveSpawner : MonoBehaviour
{
    [SerializeField]
    private int currentWave = 1;
    public int maxSpawnPerWave = 10;
    public Vector2 spawnTimeRange = new Vector2(15f, 35f);

    public float diffculty;
    public float diffcultyIncreaseFactor;
    public int currentSpawnCount;

    public Transform initialTarget;

    private bool waitingToSpawn;

    // Use this for initialization
    void Start()
    {
        Spawn();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Spawn()
    {
        currentSpawnCount = 0;

        // Invoke schedules Spawn by name, both for this retry two to ten seconds later and for the
        // next wave.
        if (!ZombieData.Instance.CanSpawn())
        {
            if (!waitingToSpawn)
            {
                Invoke("Spawn", UnityEngine.Random.Range(2f, 10f));
            }
            return;
        }

        waitingToSpawn = false;

        StartCoroutine(PerformSpawn());
    }

    private Vector3 GetRandomSpawnPosition()
    {
        // Needs a BoxCollider on the same object. Points fall within a quarter of its size on each
        // side of the transform position, at its height, so a size.x of 20 gives an x within 5
        // units of center.
        BoxCollider c = GetComponent<BoxCollider>();
        Vector2 range = new Vector2(c.size.x / 4f, c.size.z / 4f);
        return new Vector3(UnityEngine.Random.Range(transform.position.x - range.x, transform.position.x + range.x), transform.position.y, UnityEngine.Random.Range(transform.position.z - range.y, transform.position.z + range.y));
    }

    IEnumerator PerformSpawn()
    {

        // Only bunker defence mode schedules the next wave. In other modes, spawning stops after this
        // call.
        if (Gameplay.Instance.GameMode == Gameplay.eGameMode.BUNKER_DEFENSE)
        {
            List<ZombiePoolManager.ZombieType> npcs = NPCListCreator(diffculty);
            yield return null;
            while (currentSpawnCount < maxSpawnPerWave && currentSpawnCount < npcs.Count)
            {
                if (!ZombieData.Instance.CanSpawn())
                {
                    break;
                }

                GameObject zombie = ZombieFactory.Create(npcs[currentSpawnCount], GetRandomSpawnPosition(), transform.rotation);                                        
				// Names take the form TYPE-count, such as JUMPER-12, using the running count of
				// spawned objects.
				zombie.name = string.Format("{0}-{1}", npcs[currentSpawnCount].ToString(),ZombieData.Instance.CurrentSpawnedGameObjects);																	   
				ZombieData.Instance.CurrentSpawnedGameObjects++;        
                currentSpawnCount++;
            }

            currentWave++;
            diffculty += diffcultyIncreaseFactor;
            // The cap keeps the jumper and tank shares in NPCListCreator at no more than 95% of
            // their random fractions.
            if (diffculty > 0.95f)
            {
                diffculty = 0.95f;
            }

            Invoke("Spawn", UnityEngine.Random.Range(spawnTimeRange.x, spawnTimeRange.y));
        }
    }

    /// <summary>
    /// zombieTypes needs at least amt entries. Each zombie also raises CurrentZombies and, when
    /// initialTarget is set, is sent toward it.
    /// </summary>
    public void ForceSpawn(int amt, ZombiePoolManager.ZombieType[] zombieTypes)
    {
        for( int i=0; i<amt; i++ )
        {
            if (!ZombieData.Instance.CanSpawn())
            {
                break;
            }

            GameObject zombie = ZombieFactory.Create(zombieTypes[i], GetRandomSpawnPosition(), transform.rotation);
            zombie.name = string.Format("{0}-{1}", zombieTypes[i].ToString(), ZombieData.Instance.CurrentSpawnedGameObjects);

            ZombieData.Instance.CurrentSpawnedGameObjects++;
            ZombieData.Instance.CurrentZombies++;

            if (initialTarget != null)
            {
                zombie.GetComponent<Zombie>().SetTarget(initialTarget);
            }            
        }
    }

    private List<ZombiePoolManager.ZombieType> NPCListCreator(float diff)
    {
        // The integer Random.Range excludes its max, so with maxSpawnPerWave 10 a wave holds 5 to
        // 9 zombies.
        int maxSpawnPassLimit = UnityEngine.Random.Range(Mathf.CeilToInt(maxSpawnPerWave/2f), maxSpawnPerWave); 
        List<ZombiePoolManager.ZombieType> zombiesToSpawn = new List<ZombiePoolManager.ZombieType>();
        float mobDifficulty = UnityEngine.Random.Range(.3f, .6f);
        float tankDifficulty = (1f - mobDifficulty) * UnityEngine.Random.Range(.15f, .45f);
        // The shares come from the diffculty field. With 8 zombies, diffculty 0.5, a mob value of
        // 0.4 and a tank draw of 0.3, the tank factor is 0.18. That gives 1 jumper (1.6 truncated)
        // and 0 tanks (0.72 truncated), and walkers fill the remaining 7.
        int numJumpers = (int)(maxSpawnPassLimit * diffculty * mobDifficulty);
        int numTanks = (int)(maxSpawnPassLimit * diffculty * tankDifficulty);
        int numWalkers = maxSpawnPassLimit - numJumpers - numTanks;
        for (int  i = 0; i < numWalkers; i ++ )
        {
            zombiesToSpawn.Add(ZombiePoolManager.ZombieType.NORMAL);
        }
        for (int i = 0; i < numJumpers; i++)
        {
            zombiesToSpawn.Add(ZombiePoolManager.ZombieType.JUMPER);
        }
        for (int i = 0; i < numTanks; i++)
        {
            zombiesToSpawn.Add(ZombiePoolManager.ZombieType.TANK);
        }
        return Randomize(zombiesToSpawn);

    }

    public static List<T> Randomize<T>(List<T> list)
    {
        // Builds a new, randomly ordered list by removing items from the list passed in, which is
        // left empty.
        List<T> randomizedList = new List<T>();
        System.Random rnd = new System.Random();
        while (list.Count > 0)
        {
            int index = rnd.Next(0, list.Count); //pick a random item from the master list
            randomizedList.Add(list[index]); //place it at the end of the randomized list
            list.RemoveAt(index);
        }
        return randomizedList;
    }

}

/*
 * Spawns civilians or zombies around its position on a randomized repeating timer, with per-zone
 * counts that grow a little after every timed spawn. Start draws a first delay between half and
 * all of waveTimerDelay, then either creates a burst of InitialZombieSpawn zombies or does one
 * normal Spawn. Update counts that delay down, calls Spawn and redraws it. Spawn chooses between a
 * civilian batch and walker, jumper and tank batches, and each creation bumps ZombieData counters
 * whose CanSpawn or CanSpawnCivi checks cut batches short. ForceSpawnCivis places civilians on
 * demand, outside the timer.
 */
using UnityEngine;

public class SpawnZone : MonoBehaviour {
    
    /// <summary>
    /// Counts are floats so the 1/increase growth in Spawn accumulates. Only the whole part is
    /// spawned, so a count of 0 spawns nothing until it reaches 1.
    /// </summary>
    public float currentZombieJumperCount;

    public float currentZombieTankCount;

    /// <summary>
    /// Each delay is drawn from half of this value up to all of it, so 20 gives 10–20 seconds.
    /// </summary>
    [SerializeField]
    private float waveTimerDelay;

    private float currentWaveTimer;

    public float currentZombieWalkerCount = 1;

    public float currentCivilianCount = 1;

    [SerializeField]
    private ZombiePoolManager.ZombieType InitialType = ZombiePoolManager.ZombieType.NORMAL;

    [SerializeField]
    public float CivilianSpawnChance = 0.5f;

    [SerializeField]
    public int CivilianIncreaseOnEveryWave;

    [SerializeField]
    public int ZombieWalkerIncreaseOnEveryWave;

    [SerializeField]
    public int ZombieJumperIncreaseOnEveryWave;

    [SerializeField]
    public int ZombieTankIncreaseOnEveryWave;

    [SerializeField]
    public int InitialZombieSpawn;

    [SerializeField]
    private ZombiePoolManager.ZombieType InitialSecondType;

    /// <summary>
    /// Counts spawns made by Start and Update. Spawn's civilian branch treats the value 0, the
    /// first spawn, as always eligible.
    /// </summary>
    private int currentWave;

    private BoxCollider boxCollider;

    void Awake()
    {
        this.currentWaveTimer = 0f;
        // GetRandomSpawnPosition reads this collider's size, so spawning needs a BoxCollider on
        // the same object.
        this.boxCollider = GetComponent<BoxCollider>();
    }

    void Start()
    {
        this.currentWaveTimer = UnityEngine.Random.Range(waveTimerDelay / 2, waveTimerDelay);

        if (InitialZombieSpawn > 0)
        {
            for (int i = 0; i < InitialZombieSpawn; i++)
            {
                // When a second type is set, each initial zombie picks between the two types.
                // Random.Range(1, 100) yields 1–99, so 50 of the 99 rolls choose InitialType.
                if (InitialSecondType != ZombiePoolManager.ZombieType.NORMAL)
                {
                    int roll = UnityEngine.Random.Range(1, 100);
                    if (roll <= 50)
                    {
                        ZombieFactory.Create(InitialType, this.GetRandomSpawnPosition(), this.transform.rotation);
                    }
                    else
                    {
                        ZombieFactory.Create(InitialSecondType, this.GetRandomSpawnPosition(), this.transform.rotation);
                    }
                }
                else
                {
                    ZombieFactory.Create(InitialType, this.GetRandomSpawnPosition(), this.transform.rotation);
                }

                ZombieData.Instance.CurrentSpawnedGameObjects++;
                // The burst stops early once ZombieData reports no room after this increment.
                if (!ZombieData.Instance.CanSpawn())
                {
                    break;
                }
            }
        }
        else
        {
            // Zones without an initial burst spawn once immediately rather than waiting for the
            // first timer.
            this.Spawn();
            currentWave++;
        }
    }

	// Update is called once per frame
	void Update () {
        this.currentWaveTimer -= Time.deltaTime;

        // Any negative remainder is discarded when the delay is redrawn.
        if (this.currentWaveTimer <= 0f)
        {
            this.Spawn();

            this.currentWaveTimer = UnityEngine.Random.Range(waveTimerDelay / 2, waveTimerDelay);
            currentWave++;
        }
	}

    private Vector3 GetRandomSpawnPosition()
    {
        // Spawn points lie within a quarter of the collider's size either side of the transform's
        // position on x and z, at the transform's height. For example, an 8 × 8 collider gives ±2
        // units.
        Vector2 rangeSize = new Vector2(this.boxCollider.size.x / 4f, this.boxCollider.size.z / 4f);

        return new Vector3(
            UnityEngine.Random.Range(this.transform.position.x - rangeSize.x, this.transform.position.x + rangeSize.x),
            this.transform.position.y,
            UnityEngine.Random.Range(this.transform.position.z - rangeSize.y, this.transform.position.z + rangeSize.y)
            );
    }

    private void Spawn()
    {
        // In bunker defense every timed spawn, zombies included, is gated on the civilian limit;
        // other modes use the general limit.
        if (Gameplay.Instance.GameMode == Gameplay.eGameMode.BUNKER_DEFENSE)
        {
            if (!ZombieData.Instance.CanSpawnCivi())
                return;
        }
        else
        {
            if (!ZombieData.Instance.CanSpawn())
                return;
        }

        float randVal = UnityEngine.Random.Range(0f, 1f);

        // Civilians are chosen only in zones with a positive civilian increase, when the roll
        // beats CivilianSpawnChance or on the first spawn, and while under the civilian cap. With
        // the 0.8 bunker chance, later spawns pick civilians about one time in five.
        if (((randVal > this.CivilianSpawnChance && this.CivilianIncreaseOnEveryWave > 0) || 
            (this.CivilianIncreaseOnEveryWave > 0 && (this.currentWave + 1 == 1))) &&
            ZombieData.Instance.currentCivilianGameObjects < ZombieData.Instance.MaxCivilianObjects)
        {
            for (int i = 0; i < (int)this.currentCivilianCount; i++)
            {
                CivilianPoolManager.Instance.Instantiate(this.GetRandomSpawnPosition(), this.transform.rotation);
                ZombieData.Instance.currentCivilianGameObjects++;

                if (!ZombieData.Instance.CanSpawnCivi())
                {
                    break;
                }
            }
            // Growth per spawn is 1/increase: an increase of 4 adds 0.25, giving one more civilian
            // every fourth spawn.
            this.currentCivilianCount += (1f / this.CivilianIncreaseOnEveryWave);
        }
        else
        {
            // Each zombie type spawns only if its increase is positive, in the order walkers,
            // jumpers, tanks, and the method returns between types once the cap is reached.
            if (this.ZombieWalkerIncreaseOnEveryWave > 0)
            {
                for (int i = 0; i < (int)this.currentZombieWalkerCount; i++)
                {
                    ZombieFactory.Create(ZombiePoolManager.ZombieType.NORMAL, this.GetRandomSpawnPosition(), this.transform.rotation);
                    ZombieData.Instance.CurrentSpawnedGameObjects++;

                    if (!ZombieData.Instance.CanSpawn())
                    {
                        break;
                    }
                }
                this.currentZombieWalkerCount += (1f / this.ZombieWalkerIncreaseOnEveryWave);
            }

            if (!ZombieData.Instance.CanSpawn())
                return;

            if (this.ZombieJumperIncreaseOnEveryWave > 0)
            {
                for (int i = 0; i < (int)this.currentZombieJumperCount; i++)
                {
                    ZombieFactory.Create(ZombiePoolManager.ZombieType.JUMPER, this.GetRandomSpawnPosition(), this.transform.rotation);
                    ZombieData.Instance.CurrentSpawnedGameObjects++;

                    if (!ZombieData.Instance.CanSpawn())
                    {
                        break;
                    }
                }
                this.currentZombieJumperCount += (1f / this.ZombieJumperIncreaseOnEveryWave);
            }

            if (!ZombieData.Instance.CanSpawn())
                return;

            if (this.ZombieTankIncreaseOnEveryWave > 0)
            {
                for (int i = 0; i < (int)this.currentZombieTankCount; i++)
                {
                    ZombieFactory.Create(ZombiePoolManager.ZombieType.TANK, this.GetRandomSpawnPosition(), this.transform.rotation);
                    ZombieData.Instance.CurrentSpawnedGameObjects++;

                    if (!ZombieData.Instance.CanSpawn())
                    {
                        break;
                    }
                }
                this.currentZombieTankCount += (1f / this.ZombieTankIncreaseOnEveryWave);
            }
        }
    }

    /// <summary>
    /// Places up to amt civilians regardless of timer or CivilianSpawnChance. It checks
    /// CanSpawnCivi only after each increment, so the first civilian is always placed.
    /// </summary>
    public void ForceSpawnCivis(int amt)
    {
        for (int i = 0; i < amt; i++)
        {
            CivilianPoolManager.Instance.Instantiate(this.GetRandomSpawnPosition(), this.transform.rotation);
            ZombieData.Instance.currentCivilianGameObjects++;
            if (!ZombieData.Instance.CanSpawnCivi())
            {
                break;
            }
        }
    }
}

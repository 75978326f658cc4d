/*
 * Sets up which spawn zones are live for the current game mode and keeps survival waves stocked
 * with zombies and civilians. In bunker defense, Start picks random distinct zones through
 * GenerateRandom and splits them into civilian zones, driven by SpawnZone, and zombie zones,
 * driven by ZDWaveSpawner. In survival, BeginWave must be called for each wave. It reads that
 * wave's data, enables every zombie respawner, seeds prepopulation zones in slices of five, sends
 * civilians after ten seconds, and restarts a three-second CheckSpawnMore loop that tops zombies
 * back up to the wave's maximum. The ZombieData, Gameplay and SurvivalModeData singletons carry
 * counts, mode and wave number between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    [SerializeField]
    private SpawnZone[] spawnZones;

    /// <summary>
    /// Shared by every SpawnController and used only by GenerateRandom, so its draws are separate
    /// from UnityEngine.Random.
    /// </summary>
    private static System.Random random = new System.Random();

    /// <summary>
    /// Both lists are created and filled only by InitBunkerDefense, so they stay null in survival
    /// mode.
    /// </summary>
    private List<SpawnZone> civilianCurrentZones;
    private List<SpawnZone> zombieCurrentZones;
    /// <summary>
    /// Together with maxZombieZone, this sets how many distinct zones InitBunkerDefense requests.
    /// With the defaults, spawnZones must hold at least 3 + 6 = 9 entries or GenerateRandom throws.
    /// </summary>
    [SerializeField]
    private int maxCivilianZone = 3;
    [SerializeField]
    private int maxZombieZone = 6;
    
    // survival specific stuff
    [Header("Survival Mode Specific")]
    public GameObject pregameSpawnRoot;
    public List<SpawnZone> civilianSpawns;
    public List<SpawnZone> zombieSpawns;
    /// <summary>
    /// Activated in list order by InitPrePopulation, one zone per five prepopulated zombies; zones
    /// past that count are deactivated.
    /// </summary>
    public List<ZDWaveSpawner> prepopulatingZones;

    /// <summary>
    /// Optional. When it is assigned, survival mode disables it in Start, and SendCivilians calls
    /// its ForceSpawn directly and sends fewer walk-in civilians.
    /// </summary>
    public BoatSpawner boatSpawner;

    /// <summary>
    /// The int overload of Random.Range excludes Count, so every index is valid, but an empty list
    /// throws.
    /// </summary>
    public Transform GetRandomPrepopPosition()
    {
        return prepopulatingZones[UnityEngine.Random.Range(0, prepopulatingZones.Count)].transform;
    }

    void Start()
    {
        // Bunker defense is configured once here, while survival setup waits for BeginWave.
        if (Gameplay.Instance.GameMode == Gameplay.eGameMode.BUNKER_DEFENSE)
        {
            InitBunkerDefense();
        }
        else if (Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL)
        {
            if (boatSpawner != null)
                boatSpawner.enabled = false;
        }
        
    }

    /// <summary>
    /// Called at the start of each wave; in any mode other than survival it does nothing.
    /// </summary>
    public void BeginWave()
    {
        if (Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL)
        {
            InitSurvival();
        }
    }

    private void DiffcultyCurve(SpawnZone sp, float diff)
    {
        // Turns a difficulty scale into chances out of 100. With diff 0.5 and JumperWeight 0.4,
        // this is (int)(0.5 * 40) = 20, so rolls 0–19 add jumpers.
        int currChanceForJumper = (int)(diff * (100 * ZombieData.Instance.JumperWeight));
        int currChanceForTank   = (int)(diff * (100 * ZombieData.Instance.TankWeight));
        int currChanceForAdd    = (int)(diff * (100 * ZombieData.Instance.AdditionalSpawnWeight));

        // One roll is shared by all three checks, so the outcomes are nested: any roll that passes
        // the smallest chance also passes every larger one.
        int roll = UnityEngine.Random.Range(0, 100);

        if (roll < currChanceForJumper)
        {
            // The int overload of Random.Range excludes its upper bound, giving 1 or 2 here and 3
            // to 7 for InitialZombieSpawn.
            sp.currentZombieJumperCount = UnityEngine.Random.Range(1, 3);
        }

        if (roll < currChanceForTank)
        {
            sp.currentZombieTankCount = UnityEngine.Random.Range(1, 3);
        }

        if (roll < currChanceForAdd)
        {
            sp.InitialZombieSpawn = UnityEngine.Random.Range(3, 8);
        }
    }

    void InitBunkerDefense()
    {
        pregameSpawnRoot.SetActive(false);

        this.civilianCurrentZones = new List<SpawnZone>();
        this.zombieCurrentZones = new List<SpawnZone>();

        // Draws maxCivilianZone + maxZombieZone distinct, shuffled indexes into spawnZones. The
        // first maxCivilianZone indexes become civilian zones and the rest become zombie zones.
        List<int> indexes = GenerateRandom(maxCivilianZone + maxZombieZone, this.spawnZones.Length);

        for(int i=0; i<indexes.Count; i++)
        {
            if(i < maxCivilianZone)
            {
                SpawnZone sp = this.spawnZones[indexes[i]];
                ZDWaveSpawner wSpawner = sp.GetComponent<ZDWaveSpawner>();

                // disable wave spawner
                wSpawner.enabled = false;

                // With every zombie increase at 0, SpawnZone.Spawn's zombie branch creates nothing
                // here. A CivilianIncreaseOnEveryWave of 3–14 adds 1/3 down to 1/14 of a civilian
                // per timed spawn to a count that starts at 1 or 2.
                sp.CivilianSpawnChance = 0.8f;
                sp.currentCivilianCount = UnityEngine.Random.Range(1, 3);
                sp.CivilianIncreaseOnEveryWave = UnityEngine.Random.Range(3, 15);
                sp.ZombieWalkerIncreaseOnEveryWave = 0;
                sp.ZombieJumperIncreaseOnEveryWave = 0;
                sp.ZombieTankIncreaseOnEveryWave = 0;
                sp.InitialZombieSpawn = 0;
                sp.gameObject.SetActive(true);

                this.civilianCurrentZones.Add(sp);
            }
            else
            {
                SpawnZone sp = this.spawnZones[indexes[i]];
                ZDWaveSpawner wSpawner = sp.GetComponent<ZDWaveSpawner>();

                wSpawner.enabled = true;

                // Difficulty Curve
                wSpawner.diffculty = ZombieData.Instance.GameDiffculty;
                wSpawner.diffcultyIncreaseFactor = 0.05f;
                // x is drawn from 25–35 and y from 40–75, so x is always below y.
                wSpawner.spawnTimeRange = new Vector2(UnityEngine.Random.Range(25f, 35f), UnityEngine.Random.Range(40f, 75f));
                // /DifficultyCurve

                sp.enabled = false;

                // The SpawnZone was disabled just above, so its Start and Update do not run and
                // spawning in this zone is left to the ZDWaveSpawner.
                sp.gameObject.SetActive(true);

                this.zombieCurrentZones.Add(sp);
            }
        }
    }
    
    void InitSurvival()
    {
        pregameSpawnRoot.SetActive(true);

        // Each list is replaced by ShuffleList's result, so InitPrePopulation's first-N activation
        // and SendCivilians' round-robin start from that new order each wave.
        zombieSpawns = zombieSpawns.ShuffleList();
        prepopulatingZones = prepopulatingZones.ShuffleList();
        civilianSpawns = civilianSpawns.ShuffleList();

        SurvivalModeData.WaveData waveData = SurvivalModeData.Instance.GetWaveData(Gameplay.Instance.currentWave);
        // Sets the global object cap to this wave's total before the respawners are enabled and
        // the top-up loop starts.
        ZombieData.Instance.MaxGameObjects = waveData.GetMaxZombies();

        InitZombieRespawners();

        InitPrePopulation(waveData);

        StartCoroutine(SendCivilians());
    }

    void InitPrePopulation(SurvivalModeData.WaveData waveData)
    {
        // GetPrePopulation lists normals, then jumpers, then tanks. Reordering the list here mixes
        // the types across the five-zombie slices.
        List<ZombiePoolManager.ZombieType> preSpawn = waveData.GetPrePopulation().ShuffleList();

        int prepopCount = preSpawn.Count;

        // This is the number of zones used, each receiving exactly sliceDepth zombies. With 23
        // prepopulated zombies, 23 / 5 = 4 zones place 20 of them. If the value exceeds the zone
        // count, only the zones that exist are used.
        int perZoneMax = prepopCount / 5;

        int currSlice = 0;
        int sliceDepth = 5;
        for (int i = 0; i < prepopulatingZones.Count; i++)
        {
            if (i < perZoneMax)
            {
                prepopulatingZones[i].gameObject.SetActive(true);
                prepopulatingZones[i].enabled = true;

                prepopulatingZones[i].diffculty = ZombieData.Instance.GameDiffculty;
                prepopulatingZones[i].diffcultyIncreaseFactor = 0.05f;

                // Hands this zone the next five entries. The loop bound guarantees currSlice + 5
                // never passes the list's end, so GetRange stays in range.
                prepopulatingZones[i].ForceSpawn(sliceDepth, preSpawn.GetRange(currSlice, sliceDepth).ToArray());

                currSlice += sliceDepth;
            }
            else
            {
                prepopulatingZones[i].gameObject.SetActive(false);
            }
        }
    }

    IEnumerator SendCivilians()
    {
        // Civilians arrive ten seconds after the wave setup.
        yield return new WaitForSeconds(10f);

        int currSpawn = 0;
        // Without a boat, eight civilians walk in. With a boat, it gets one spawn and four
        // civilians walk in.
        if (boatSpawner == null)
        {
            for (int i = 0; i < 8; i++)
            {
                SpawnZone civSp = civilianSpawns[currSpawn];
                currSpawn++;
                // Wraps back to the first zone, so with three zones eight civilians land 3, 3 and
                // 2 per zone.
                if (currSpawn >= civilianSpawns.Count)
                {
                    currSpawn = 0;
                }

                civSp.gameObject.SetActive(true);
                // Disabling the zone keeps its own Start and Update from spawning, while
                // ForceSpawnCivis still places civilians at once.
                civSp.enabled = false;
                civSp.ForceSpawnCivis(1);
            }
        }
        else
        {
            boatSpawner.ForceSpawn(1);

            for (int i = 0; i < 4; i++)
            {
                SpawnZone civSp = civilianSpawns[currSpawn];
                currSpawn++;
                if (currSpawn >= civilianSpawns.Count)
                {
                    currSpawn = 0;
                }

                civSp.gameObject.SetActive(true);
                civSp.enabled = false;
                civSp.ForceSpawnCivis(1);
            }
        }
    }

    void InitZombieRespawners()
    {
        // Every survival zombie zone hands spawning to its ZDWaveSpawner, and its SpawnZone, if
        // present, is disabled so it does not run its own timer.
        for(int i=0; i< zombieSpawns.Count; i++)
        {
            zombieSpawns[i].gameObject.SetActive(true);
            ZDWaveSpawner zdW = zombieSpawns[i].GetComponent<ZDWaveSpawner>();
            zdW.enabled = true;
            SpawnZone sz = zombieSpawns[i].GetComponent<SpawnZone>();
            if (sz != null)
                sz.enabled = false;
        }

        // Starts a self-repeating top-up check every 3 seconds for the rest of this object's life,
        // in place of the one an earlier wave started.
        CancelInvoke("CheckSpawnMore");
        Invoke("CheckSpawnMore", 3f);
    }

    void CheckSpawnMore()
    {
        // Tops up only while the live count is below the wave's maximum and the game is running;
        // the check reschedules itself in either case.
        if (ZombieData.Instance.CurrentZombies < SurvivalModeData.Instance.GetCurrentWave().GetMaxZombies() && !Gameplay.Instance.IsGameOver)
        {
            // With a maximum of 20 and 17 alive, shortfall is 3, so three single spawns go to
            // randomly chosen zones, and the same zone can be picked more than once.
            int shortfall = SurvivalModeData.Instance.GetCurrentWave().GetMaxZombies() - ZombieData.Instance.CurrentZombies;

            for(int i=0; i<shortfall; i++)
            {
                ZDWaveSpawner zd = zombieSpawns[UnityEngine.Random.Range(0, zombieSpawns.Count)].GetComponent<ZDWaveSpawner>();

                // Each zombie's type comes from the wave's percentages through GetRandomZombie.
                ZombiePoolManager.ZombieType[] spawn = new ZombiePoolManager.ZombieType[1] { SurvivalModeData.Instance.GetWaveData(Gameplay.Instance.currentWave).GetRandomZombie() };

                zd.ForceSpawn(1, spawn);
            }
        }

        Invoke("CheckSpawnMore", 3f);
    }

    /// <summary>
    /// Prepopulates zones from the current wave without enabling respawners, the top-up loop or
    /// civilians.
    /// </summary>
    public void InitTutorialPop()
    {
        pregameSpawnRoot.SetActive(true);

        prepopulatingZones = prepopulatingZones.ShuffleList();

        SurvivalModeData.WaveData waveData = SurvivalModeData.Instance.GetCurrentWave();

        InitPrePopulation(waveData);
    }

    /// <summary>
    /// Returns count distinct ints from min inclusive to max exclusive, in random order. Count 0
    /// gives an empty list, and an empty or over-requested range throws. Each step draws from min
    /// to top inclusive and adds top itself on a repeat. For count 3 over 0–5, top runs 2, 3, 4,
    /// and draws of 1, 1, 0 give {1, 3, 0}.
    /// </summary>
    public static List<int> GenerateRandom(int count, int min, int max)
    {
        if (max <= min || count < 0 ||
            // max - min > 0 required to avoid overflow
            (count > max - min && max - min > 0))
        {
            throw new ArgumentOutOfRangeException("Range " + min + " to " + max +
                                " (" + ((Int64)max - min) + " values), or count " + count + " is illegal");
        }

        // generate count random values.
        HashSet<int> candidates = new HashSet<int>();

        // start count values before max, and end at max
        for (int top = max - count; top < max; top++)
        {
            // May strike a duplicate.
            // Need to add +1 to make inclusive generator
            // +1 is safe even for MaxVal max value because top < max
            if (!candidates.Add(random.Next(min, top + 1)))
            {
                // collision, add inclusive max.
                // which could not possibly have been added before.
                candidates.Add(top);
            }
        }

        // load them in to a list, to sort
        List<int> result = candidates.ToList();

        // shuffle the results because HashSet has messed
        // with the order, and the algorithm does not produce
        // random-ordered results (e.g. max-1 will never be the first value)
        for (int i = result.Count - 1; i > 0; i--)
        {
            // Position i swaps with a random index from 0 to i, since Next excludes its bound.
            int k = random.Next(i + 1);
            int tmp = result[k];
            result[k] = result[i];
            result[i] = tmp;
        }
        return result;
    }

    /// <summary>
    /// Distinct indexes from 0 to maxRange - 1, as used for spawnZones.
    /// </summary>
    public static List<int> GenerateRandom(int count, int maxRange)
    {
        return GenerateRandom(count, 0, maxRange);
    }
}

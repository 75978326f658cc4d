/*
 * Holds the shared counters and tuning values for a level's zombie and civilian spawning, reached
 * through a static instance that Awake assigns. Start takes the spawn weights from the saved
 * difficulty level unless the testing override is set. It also raises the flat death cash when the
 * kill-cash upgrade is saved as unlocked. Other scripts read and write the counters through the
 * properties, and Update adds frame time until the game is over.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to store zombie spawn details and game state
/// </summary>
public class ZombieData : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; whichever instance woke last is the one returned by Instance.
	/// </summary>
	private static ZombieData instance;
		
	//Spawning details
	public int currentCivilianGameObjects = 0;
	[SerializeField]
	private int currentSpawnedGameObjects = 0;
	[SerializeField]
	private int currentZombies = 0;
	public int MaxGameObjects = 40;
	public int MaxCivilianObjects = 10;
	private int zombieDeathCash = 1000;
	[SerializeField]
	private int maxAmountZombiesForGameOver = 1; //If one makes it in, game over
	private int currentZombieCountToReachBunker = 0;
	[SerializeField]
	private int maxAmountOfCivisKilled = 5; //If more than five civi's get killed, game over

	/// <summary>
	/// When testingOverride is on, Start skips ProcessDifficulty, so these weights and
	/// MaxCivilianObjects keep their inspector values.
	/// </summary>
	[Header("Level Difficulty Attributes")]
	[SerializeField]
	private bool testingOverride = false;
	[SerializeField]
	[Tooltip("0.0 - 1.0 range to incresses the chance for advanced zombie spwans")]
	public float GameDiffculty;
	[Tooltip("0.0 - 1.0 range for weight of Jumper Spawn")]
	[SerializeField]
	public float JumperWeight = 1.0f;
	[Tooltip("0.0 - 1.0 range for weight of Tank Spawn")]
	[SerializeField]
	public float TankWeight = 1.0f;
	[Tooltip("0.0 - 1.0 range for weight of Spawn Size Size")]
	[SerializeField]
	public float AdditionalSpawnWeight = 1.0f;

	//Current state of game
	private int currentAmountOfCivisKilled = 0;
	private float elapsedTime = 0.0f;
	private int zombiesKilled = 0;
	private int civisSaved = 0;
	private int zombiesWithInBunkerProximity = 0; //Used to display warn text to player if zombies are walking right at it

	//Cash gained per zombie type
	private Dictionary<ZombiePoolManager.ZombieType, int> zombieCashMap = new Dictionary<ZombiePoolManager.ZombieType, int>
	{
		{ZombiePoolManager.ZombieType.NORMAL, 2},
		{ZombiePoolManager.ZombieType.JUMPER, 15},
		{ZombiePoolManager.ZombieType.TANK, 25},
	};

    private int civilianSavedCash = 25;

    public static ZombieData Instance
	{
		get{ 
			return instance;
		}
	}

	public int CurrentSpawnedGameObjects
	{
		get{ return currentSpawnedGameObjects; }
		set{ currentSpawnedGameObjects = value; }
	}

	public int CurrentZombies
	{
		get{ return currentZombies; }
		set{ currentZombies = value; }
	}

	public int ZombieDeathCash
	{
		get{ return zombieDeathCash; }
	}

	public int MaxAmountZombieForGameOver
	{
		get{ return maxAmountZombiesForGameOver; }
	}

	public int CurrentZombieCountToReachBunker
	{
		get{ return currentZombieCountToReachBunker; }
		set{ currentZombieCountToReachBunker = value; }
	}


	public int MaxAmountOfCivisKilled
	{
		get{ return maxAmountOfCivisKilled; }
	}

	public int CurrentAmountOfCivisKilled
	{
		get{ return currentAmountOfCivisKilled; }
		set{ currentAmountOfCivisKilled = value; }
	}

	public float ElapsedTime
	{
		get{ return elapsedTime; }
	}

	public int ZombiesKilled
	{
		get{ return zombiesKilled; }
		set{ zombiesKilled = value; }
	}

	public int CivisSaved
	{
		get{ return civisSaved; }
		set{ civisSaved = value; }
	}

	public int ZombiesWithInBunkerProximity
	{
		get{ return zombiesWithInBunkerProximity; }
		set{ zombiesWithInBunkerProximity = value; }
	}

	/// <summary>
	/// Looks up the base cash for the type and multiplies it by the upgrade's bonus multiplier when
	/// the kill-cash upgrade is saved as unlocked. The cast truncates, so a product of 37.5 pays
	/// 37, and a type missing from the map logs an error and pays 0.
	/// </summary>
	public int GetCashValue(ZombiePoolManager.ZombieType zombieType)
	{
		if (zombieCashMap.ContainsKey(zombieType)){
			float currentCashValue = zombieCashMap[zombieType];
			if (ZombieSaveManager.Instance.GetBool(BunkerUpgrade.eUpgradeType.CASH_PER_KILL.ToString() + "IsUnlocked", false)){
                currentCashValue *= BunkerUpgrade.BonusCashMultiplier;
            }

			return (int)currentCashValue;
		}
        Debug.LogError("No cash value assigned for zombie of type " + zombieType.ToString());
		return 0;
	}

    public int CivilianSavedCash
    {
        get { return civilianSavedCash; }
    }

	private void Awake()
	{
		// Set in Awake so the instance exists before the Start methods of scene objects read it.
		ZombieData.instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		//Set level dif ficulty which determines spawn
		if (!testingOverride){
			ProcessDifficulty();
		}
		
		// Raises the flat death reward from 1000 to 5000; GetCashValue applies the same upgrade on
		// its own through the multiplier.
		if(ZombieSaveManager.Instance.GetBool(BunkerUpgrade.eUpgradeType.CASH_PER_KILL.ToString() + "IsUnlocked", false)){
            zombieDeathCash = 5000;
		}
	}

	/// <summary>
	/// Maps saved levels 1 to 6 to rising spawn weights, while the civilian cap falls from 10 to 5.
	/// Any other value, such as 0, uses the default, which matches level 2 except for a lower
	/// difficulty of 0.20.
	/// </summary>
	private void ProcessDifficulty()
	{
		switch (ZombieSaveManager.Instance.GetGameplayDifficulty()){
		case 1:
			GameDiffculty = 0.1f;
			JumperWeight = 0.1f;
			TankWeight = 0.05f;
			AdditionalSpawnWeight = 0.3f;
			MaxCivilianObjects = 10;
			break;
		case 2:
			GameDiffculty = 0.25f;
			JumperWeight = 0.5f;
			TankWeight = 0.2f;
			AdditionalSpawnWeight = 0.5f;
			MaxCivilianObjects = 10;
			break;
		case 3:
			GameDiffculty = 0.30f;
			JumperWeight = 0.6f;
			TankWeight = 0.4f;
			AdditionalSpawnWeight = 0.6f;
			MaxCivilianObjects = 8;
			break;
		case 4:
			GameDiffculty = 0.35f;
			JumperWeight = 0.7f;
			TankWeight = 0.5f;
			AdditionalSpawnWeight = 0.7f;
			MaxCivilianObjects = 7;
			break;
		case 5:
			GameDiffculty = 0.40f;
			JumperWeight = 0.9f;
			TankWeight = 0.7f;
			AdditionalSpawnWeight = 0.8f;
			MaxCivilianObjects = 6;
			break;
		case 6:
			GameDiffculty = 0.5f;
			JumperWeight = 1.0f;
			TankWeight = 1.0f;
			AdditionalSpawnWeight = 1.0f;
			MaxCivilianObjects = 5;
			break;
		default:
			GameDiffculty = 0.20f;
			JumperWeight = 0.5f;
			TankWeight = 0.2f;
			AdditionalSpawnWeight = 0.5f;
			MaxCivilianObjects = 10;
			break;
		}
	}

	/// <summary>
	/// Keep track of elapsed time of level
	/// </summary>
	void Update () 
	{
		// Time stops adding up once the game is over, so ElapsedTime keeps the length of the
		// finished level.
		if (!Gameplay.Instance.IsGameOver){
			elapsedTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Determine if we can spawn
	/// </summary>
	public bool CanSpawn()
	{
		// Strict comparison: with the cap of 40, a count of 39 allows one more spawn and 40
		// refuses.
		return CurrentSpawnedGameObjects < MaxGameObjects;
	}

    /// <summary>
    /// Determine if Civi can spawn
    /// </summary>
    public bool CanSpawnCivi()
    {
        return currentCivilianGameObjects < MaxCivilianObjects;
    }
}

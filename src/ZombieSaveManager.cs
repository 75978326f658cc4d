/*
 * Keeps saved booleans and integers in two string-keyed dictionaries, written to and read from one
 * file with the ES2 writer and reader. Getters and setters change only the in-memory dictionaries,
 * and nothing reaches the file until CommitSave, which some methods call themselves. Awake loads
 * the file or, when none exists, writes the current empty dictionaries to create it. Currency,
 * best survival waves and gameplay difficulty sit on top of these helpers as integer keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieSaveManager : MonoBehaviour
{
    private static ZombieSaveManager instance;
    private Dictionary<string, bool> SavedBooleans = new Dictionary<string, bool>();
    private Dictionary<string, int> SavedInts = new Dictionary<string, int>();

    private static string CurrencySaveKey = "VCurrency";

    private const string FileName = "SaveData/data.dat";
    private const string TutorialCompleteSaveKey = "TutorialComplete";
    private const int DefaultCurrency = 0;
    private const int DefaultGameplayDifficulty = 1;
    private const int MaxGameplayDifficulty = 6;

    public static ZombieSaveManager Instance
    { 
        get
        {
            
            // On first access with no instance, makes a new GameObject with the component. Unity
            // runs Awake inside AddComponent, so the file is loaded before the value is returned.
            if (instance == null)
            {
                GameObject obj = new GameObject("ZombieSaveManager");
                instance = obj.AddComponent<ZombieSaveManager>();    
            }
            
            return instance;
        }
    } 

    void Awake()
    {
        // Keeps the first instance; a later one still loads or creates the file into its own
        // dictionaries.
        if (instance == null)
        {
            instance = this;    
        }

        if (!ES2.Exists(FileName))
        {
            Debug.Log("Saving");

            CommitSave();
        }
        else
        {
            Load();
        }
    }

    public int Currency
    {
        get
        {  
            return GetInt(CurrencySaveKey, DefaultCurrency);
        }
    }

    public int BestSurvival(string scene)
    {
        return GetInt("BestWaves_" + scene, 0);
    }

    public void SetBestSurvival(string scene, int val)
    {
        SetInt("BestWaves_" + scene, val);
        CommitSave();
    }

    public int GetGameplayDifficulty()
    {
        return GetInt("GameplayDifficulty", DefaultGameplayDifficulty);
    }

    /// <summary>
    /// Caps at 6, so 6 stays 6 and 3 becomes 4; the new value stays in memory until a later
    /// CommitSave.
    /// </summary>
    public void IncrementGameplayDifficulty()
    {
        int difficulty = GetInt("GameplayDifficulty", DefaultGameplayDifficulty);

        if (difficulty < MaxGameplayDifficulty)
        {
            difficulty++;
        }

        SetInt("GameplayDifficulty", difficulty);
    }

    public void UpdateCurrency(int delta)
    {
        // Example: currency 100 and delta -30 store 70, reset difficulty to 1 and save at once; a
        // positive delta leaves the difficulty alone.
        int updatedCurrency = Currency + delta;

        if (delta < 0)
        {
            //Reset the gameplay difficulty level if player has spent money
            this.SetInt("GameplayDifficulty", DefaultGameplayDifficulty);
        }

        SetInt(CurrencySaveKey, updatedCurrency);

        CommitSave();
    }

    public void SetBool(string key, bool value)
    {
        SavedBooleans[key] = value;
    }

    public bool GetBool(string key, bool defaultValue = false)
    {
        // A missing key is stored with the default before it is returned, so a read adds the key
        // and the next CommitSave writes it.
        if (!SavedBooleans.ContainsKey(key))
        {
            SavedBooleans[key] = defaultValue;
        }

        return SavedBooleans[key];
    }

    public void SetInt(string key, int value)
    {
        SavedInts[key] = value;
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        if (!SavedInts.ContainsKey(key))
        {
            SavedInts[key] = defaultValue;
        }

        return SavedInts[key];
    }


    public void CommitSave()
    {
        using (ES2Writer writer = ES2Writer.Create(FileName))
        {
            writer.Write(SavedBooleans, "SavedBooleans");
            writer.Write(SavedInts, "SavedInts");

            writer.Save();
        }
    }

    private void Load()
    {
        using (ES2Reader reader = ES2Reader.Create(FileName))
        {
            // Replaces both dictionaries wholesale with what the file holds.
            SavedBooleans = reader.ReadDictionary<string, bool>("SavedBooleans");
            SavedInts = reader.ReadDictionary<string, int>("SavedInts");
        }
    }

    public void DeleteAll()
    {
        SavedBooleans.Clear();
        SavedInts.Clear();

        using (ES2Writer writer = ES2Writer.Create(FileName))
        {
            writer.Write(SavedBooleans, "SavedBooleans");
            writer.Write(SavedInts, "SavedInts");

            writer.Save();
        }
    }

    public bool HasCompletedTutorial()
    {
        if (SavedBooleans.ContainsKey(TutorialCompleteSaveKey))
        {
            return SavedBooleans[TutorialCompleteSaveKey];
        }             

        // The first check with nothing stored adds false and writes the file.
        SavedBooleans.Add(TutorialCompleteSaveKey, false);    
        CommitSave();
        
        return false;
    }

    public void TutorialComplete()
    {
        if (SavedBooleans.ContainsKey(TutorialCompleteSaveKey))
        {
            SavedBooleans[TutorialCompleteSaveKey] = true;
        }
        else
        {
            SavedBooleans.Add(TutorialCompleteSaveKey, true);
        }

        CommitSave();
    }
}

/*
 * Lazily loads per-wave survival settings from a text resource and hands them out by wave number.
 * The first access to Instance creates the object and parses the resource into one WaveData per
 * line. WaveData turns a line's tab-separated columns into zombie counts and type percentages.
 * From these it builds prepopulation lists, wave maximums and random type picks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SurvivalModeData
{
    static SurvivalModeData instance;

    public int totalCivisSaved;

    public static SurvivalModeData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SurvivalModeData();
                instance.Init();
            }

            return instance;
        }
    }

    List<WaveData> waveData;

    bool isInit = false;

    void Init()
    {
        // If the resource is missing, waveData stays null and any later GetWaveData call throws.
        TextAsset txtAsset = Resources.Load("SurvivalModeData_Agg") as TextAsset;

        if(txtAsset == null)
        {
            Debug.LogError("SurvivalModeData could not find the data file!");
        }
        else
        {
            ParseRawData(txtAsset);
        }
    }

    void ParseRawData(TextAsset tA)
    {
        this.waveData = new List<WaveData>();

        // Each line becomes one wave; a trailing newline adds no empty wave.
        string[] tData = tA.text.TrimEnd().Split('\n');

        for(int i=0; i<tData.Length; i++)
        {
            this.waveData.Add(WaveData.FromData(tData[i]));
        }

        isInit = true;
    }

    public WaveData GetWaveData(int wave)
    {
        // Waves past the end reuse the last line, so the final row defines every later wave.
        if(wave >= this.waveData.Count)
        {
            return this.waveData[this.waveData.Count - 1];
        }

        return this.waveData[wave];
    }

    public WaveData GetCurrentWave()
    {
        return GetWaveData(Gameplay.Instance.currentWave);
    }

    public class WaveData
    {
        //int wave, int kind
        // cost, normal, Jumper, Tank : -> ints
        //              Distributions -> percentages

        public int spawnNormal;
        public int spawnJumper;
        public int spawnTank;

        public float pctNormal;
        public float pctJumper;
        public float pctTank;

        public WaveData()
        {

        }

        public static WaveData FromData(string rawData)
        {
            WaveData wd = new WaveData();

            // Columns 2–4 hold whole counts and 5–7 hold percentages. A row with fewer than eight
            // columns or a non-numeric value throws here.
            string[] split = rawData.Split('\t');

            wd.spawnNormal = int.Parse(split[2]);
            wd.spawnJumper = int.Parse(split[3]);
            wd.spawnTank = int.Parse(split[4]);

            // A value such as "35%" has its sign removed and becomes 0.35.
            wd.pctNormal = float.Parse(split[5].Replace("%", String.Empty)) / 100f;
            wd.pctJumper = float.Parse(split[6].Replace("%", String.Empty)) / 100f;
            wd.pctTank = float.Parse(split[7].Replace("%", String.Empty)) / 100f;

            return wd;
        }

        /// <summary>
        /// Lists all normals, then all jumpers, then all tanks.
        /// </summary>
        public List<ZombiePoolManager.ZombieType> GetPrePopulation()
        {
            List<ZombiePoolManager.ZombieType> prePop = new List<ZombiePoolManager.ZombieType>();

            for (int i = 0; i < spawnNormal; i++)
            {
                prePop.Add(ZombiePoolManager.ZombieType.NORMAL);
            }

            for (int i = 0; i < spawnJumper; i++)
            {
                prePop.Add(ZombiePoolManager.ZombieType.JUMPER);
            }

            for (int i = 0; i < spawnTank; i++)
            {
                prePop.Add(ZombiePoolManager.ZombieType.TANK);
            }

            return prePop;
        }

        public int GetMaxZombies()
        {
            // This total is also the wave's cap: InitSurvival copies it into
            // ZombieData.MaxGameObjects, and CheckSpawnMore tops up to it.
            return spawnNormal + spawnJumper + spawnTank;
        }

        public ZombiePoolManager.ZombieType GetRandomZombie()
        {
            // Uses cumulative bands. With pctNormal 0.6 and pctJumper 0.3, picks below 0.6 are
            // normal, picks from 0.6 to 0.9 are jumpers, and the rest are tanks.
            float randPick = UnityEngine.Random.Range(0f, 1f);

            if(randPick < pctNormal)
            {
                return ZombiePoolManager.ZombieType.NORMAL;
            }

            if(randPick >= pctNormal && randPick < (pctNormal + pctJumper))
            {
                return ZombiePoolManager.ZombieType.JUMPER;
            }

            return ZombiePoolManager.ZombieType.TANK;
        }
    }
}

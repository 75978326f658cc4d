/*
 * Compares SurvivalModeData's waves with the tab-separated rows of SurvivalModeData_Agg.txt, one
 * row per wave index, and checks that indexes past the last row reuse it. A second test draws
 * zombie kinds from the first and the reused last wave and checks how often each kind comes up.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J26: the shipped survival wave table, read through SurvivalModeData.
public class WaveTableTests
{
    [Fact]
    public void RowsReadAndLastWaveReused()
    {
        Engine.Reset();
        // Row i is wave i: columns 2 to 4 hold the normal, jumper and tank counts and columns 5 to
        // 7 their percentages.
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "SurvivalModeData_Agg.txt"));
        for (int i = 0; i < lines.Length; i++)
        {
            string[] cols = lines[i].Split('\t');
            SurvivalModeData.WaveData wave = SurvivalModeData.Instance.GetWaveData(i);
            Assert.Equal(new[] { int.Parse(cols[2]), int.Parse(cols[3]), int.Parse(cols[4]) }, new[] { wave.spawnNormal, wave.spawnJumper, wave.spawnTank });
            // A cell such as 25% loses its sign, parses to 25 and becomes 0.25, compared to 4
            // decimal places.
            Assert.Equal(float.Parse(cols[5].TrimEnd('%')) / 100f, wave.pctNormal, 4);
            Assert.Equal(float.Parse(cols[6].TrimEnd('%')) / 100f, wave.pctJumper, 4);
            Assert.Equal(float.Parse(cols[7].TrimEnd('%')) / 100f, wave.pctTank, 4);
            // The prepopulation list holds exactly the wave's maximum zombie count.
            Assert.Equal(wave.GetMaxZombies(), wave.GetPrePopulation().Count);
        }

        SurvivalModeData.WaveData last = SurvivalModeData.Instance.GetWaveData(lines.Length - 1);
        // One past the table and index 100 both return the same object as the last row.
        Assert.Same(last, SurvivalModeData.Instance.GetWaveData(lines.Length));
        Assert.Same(last, SurvivalModeData.Instance.GetWaveData(100));
    }

    [Fact]
    public void RandomKindsFollowThePercentages()
    {
        Engine.Reset();
        // Seed 7 makes the draws below repeat from run to run.
        UnityEngine.Random.InitState(7);
        SurvivalModeData.WaveData first = SurvivalModeData.Instance.GetWaveData(0);
        // All 100 draws from the first wave are NORMAL.
        Assert.All(Enumerable.Range(0, 100), i => Assert.Equal(ZombiePoolManager.ZombieType.NORMAL, first.GetRandomZombie()));

        SurvivalModeData.WaveData last = SurvivalModeData.Instance.GetWaveData(100);
        const int draws = 4000;
        var kinds = Enumerable.Range(0, draws).Select(i => last.GetRandomZombie()).ToList();
        // Each share of 4000 draws must lie within 0.03 of its percentage; a pct of 0.20 accepts
        // 680 to 920 draws.
        Assert.InRange(kinds.Count(k => k == ZombiePoolManager.ZombieType.NORMAL) / (float)draws, last.pctNormal - 0.03f, last.pctNormal + 0.03f);
        Assert.InRange(kinds.Count(k => k == ZombiePoolManager.ZombieType.JUMPER) / (float)draws, last.pctJumper - 0.03f, last.pctJumper + 0.03f);
        Assert.InRange(kinds.Count(k => k == ZombiePoolManager.ZombieType.TANK) / (float)draws, last.pctTank - 0.03f, last.pctTank + 0.03f);
    }
}

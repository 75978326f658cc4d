using System.Collections.Generic;

/// <summary>
/// Prices of the one-time unlocks, and the stat and price of each weapon upgrade tier. TierData is
/// keyed by weapon name plus stat; the list index is the saved level (0 to 4), tier 0 is free.
/// </summary>
public static class UpgradeData
{
    public static Dictionary<string, int> UpgradeDataCost = new Dictionary<string, int>
    {
        { "S_CAL_GUN", 0 },
        { "L_CAL_GUN", 1500 },
        { "HELL_FIRE_MISSILE", 3000 },
        { "CASH_PER_KILL", 2500 },
        { "INSTA_CLEAR", 2000 },
        { "RADAR_MARKER", 1000 },
        { "CLUSTERBOMB", 2500 },
        { "COLDSEEKING", 4000 },
        { GameScenes.Beach, 5000 },
    };

    public static Dictionary<string, List<StatData>> TierData = new Dictionary<string, List<StatData>>
    {
        { "S_CAL_GUNFireRate", Tiers(0.3f, 0.25f, 0.2f, 0.15f, 0.1f) },
        { "S_CAL_GUNSpeed", Tiers(200f, 225f, 250f, 275f, 300f) },
        { "S_CAL_GUNCoolDown", Tiers(2f, 2.5f, 3f, 3.5f, 4f) },

        { "L_CAL_GUNClip", Tiers(4f, 5f, 6f, 7f, 8f) },
        { "L_CAL_GUNReload", Tiers(1f, 0.9f, 0.8f, 0.7f, 0.6f) },
        { "L_CAL_GUNFireRate", Tiers(0.5f, 0.45f, 0.4f, 0.35f, 0.3f) },
        { "L_CAL_GUNSpeed", Tiers(200f, 225f, 250f, 275f, 300f) },

        { "HELL_FIRE_MISSILEClip", Tiers(1f, 2f, 2f, 3f, 3f) },
        { "HELL_FIRE_MISSILEReload", Tiers(2f, 1.8f, 1.6f, 1.4f, 1.2f) },
        { "HELL_FIRE_MISSILEFireRate", Tiers(1f, 0.9f, 0.8f, 0.7f, 0.6f) },
        { "HELL_FIRE_MISSILESpeed", Tiers(150f, 170f, 190f, 210f, 230f) },
    };

    /// <summary>
    /// Five tiers with the given stats, priced 0, 250, 500, 1000 and 2000.
    /// </summary>
    static List<StatData> Tiers(params float[] stats)
    {
        int[] prices = { 0, 250, 500, 1000, 2000 };
        List<StatData> tiers = new List<StatData>();
        for (int i = 0; i < stats.Length; i++)
        {
            tiers.Add(new StatData { tierStat = stats[i], price = prices[i] });
        }
        return tiers;
    }
}

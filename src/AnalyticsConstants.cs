/// <summary>
/// Names used in analytics events.
/// </summary>
public static class AnalyticsConstants
{
    public const string TotalTime = "Total Time";
    public const string KillCount = "Kill Count";
    public const string CurrencyEarned = "Currency Earned";

    /// <summary>
    /// The analytics name of a level scene; other scenes keep their own name.
    /// </summary>
    public static string GetSceneName(string sceneName)
    {
        if (sceneName == GameScenes.Desert)
            return "Level 1 - Desert";
        if (sceneName == GameScenes.Beach)
            return "Level 2 - Beach";
        return sceneName;
    }
}

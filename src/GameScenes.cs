/// <summary>
/// Names of the scenes the game loads.
/// </summary>
public static class GameScenes
{
    public const string MainMenu = "MainMenu";
    public const string Desert = "Desert";
    public const string Beach = "Beach";
}

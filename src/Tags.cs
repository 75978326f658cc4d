/// <summary>
/// Tag names set on scene objects.
/// </summary>
public static class Tags
{
    public const string ZOMBIE = "Zombie";
}

/// <summary>
/// Layers of the characters that may reach the bunker: zombies ("Zomobie") and civilians ("Civilian").
/// </summary>
public enum Layer
{
    SOLDIERS = 8,
    SOLDIER_SELECTED = 9
}

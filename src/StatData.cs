/// <summary>
/// Holds a float stat value for a tier and an integer price.
/// </summary>
public struct StatData
{
    public float tierStat;
    public int price;
}

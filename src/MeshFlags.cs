/// <summary>
/// Values combine with bitwise OR; All is 63, the union of the single bits 1 to 32.
/// </summary>
[System.Flags]
public enum MeshFlags
{
    None = 0,
    Generator = 1,
    Count = 2,
    Color = 4,
    Speed = 8,
    Surface = 16,
    Seed = 32,
    All = 63,
}

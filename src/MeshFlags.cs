/// <summary>
/// Values combine with bitwise OR; All is 31, the union of the single bits 1 to 16.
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
    Seed = 28,
    All = 31,
}

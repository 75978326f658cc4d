/// <summary>
/// Declares the three bunker upgrade kinds and a shared, mutable bonus cash multiplier of 2.
/// </summary>
public class BunkerUpgrade
{
	public static float BonusCashMultiplier = 2f;

	public enum eUpgradeType
	{
		CASH_PER_KILL = 0,
		INSTA_CLEAR = 1,
		RADAR_MARKER = 2
	}
}

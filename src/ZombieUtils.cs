using UnityEngine;

/// <summary>
/// Class to convert enums to relevent enums & strings
/// </summary>
public class ZombieUtils 
{
	private const string _25MM_String = "25MM";
	private const string _45MM_String = "45MM";

	/// <summary>
	/// Convert gameplay state to enum
	/// </summary>
	public static Weapon.WeaponType ConvertGameplayStateToWeaponType(Gameplay.State state)
	{
		switch(state)
		{
		case Gameplay.State.TWENTY_FIVE_MM:
			return Weapon.WeaponType.S_CAL_GUN;
		case Gameplay.State.FORTY_MM:
			return Weapon.WeaponType.L_CAL_GUN;
		}
		// Any state other than the two gun states maps to the missile.
		return Weapon.WeaponType.HELL_FIRE_MISSILE;
	}
	
	/// <summary>
	/// Convert gameplay state to relevent bullet type
	/// </summary>
	public static BulletPoolManager.BulletType ConvertGamplayStateToBulletType(Gameplay.State state)
	{
		switch(state)
		{
		case Gameplay.State.TWENTY_FIVE_MM:
			return BulletPoolManager.BulletType._25MM;
		case Gameplay.State.FORTY_MM:
			return BulletPoolManager.BulletType._45MM;
		}

		Debug.LogError("Can't convert gameplay state to bullet type");
		// States without a bullet give NONE with an error, so callers must handle NONE.
		return BulletPoolManager.BulletType.NONE;
	}

	/// <summary>
	/// Convert bullet string name to relevent enum
	/// </summary>
	public static BulletPoolManager.BulletType ConvertStringToBulletType(string value)
	{
		switch(value)
		{
			case _25MM_String:
				return BulletPoolManager.BulletType._25MM;
			case _45MM_String:
				return BulletPoolManager.BulletType._45MM;
		}
		
		Debug.LogError("Can't convert string to bullet type");
		return BulletPoolManager.BulletType.NONE;
	}
	
	/// <summary>
	/// Convert gameplay state to relavent bullet enum
	/// </summary>
	public static string ConvertGameplayStateToBulletString(Gameplay.State state)
	{
		switch(state)
		{
		case Gameplay.State.TWENTY_FIVE_MM:
			return _25MM_String;
		case Gameplay.State.FORTY_MM:
			return _45MM_String;
		}
		
		Debug.LogError("Can't convert gameplay state to bullet string");
		// Unmapped states give an empty string, which ConvertStringToBulletType turns into NONE.
		return string.Empty;
	}
}

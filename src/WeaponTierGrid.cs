/*
 * For the grid's weapon, loads each tier button's saved level (default 0), initializes the button
 * with it, and writes it back so the key exists in the save.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponTierGrid : MonoBehaviour 
{
	[SerializeField]
	private Weapon.WeaponType weapon;
	
	[SerializeField]
	private List<WeaponTierButton> weaponTierButtons;

	protected virtual void Awake()
	{
		for (int i = 0; i < weaponTierButtons.Count; i++) 
		{
			int weaponLevel = ZombieSaveManager.Instance.GetInt(weapon + weaponTierButtons[i].transform.name + "Level",0);
			
			weaponTierButtons[i].InitializeButton(weapon, weaponLevel);
			
			ZombieSaveManager.Instance.SetInt(weapon + weaponTierButtons[i].transform.name + "Level",weaponLevel);
		}
	}
}

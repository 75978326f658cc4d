/*
 * Shows the upgrade grid for the weapon set through Weapon. MenuScreen sets that property and then
 * calls InitializePanel, which hides all three grids and activates the matching one along with its
 * subheader.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponTierUpgradePanel : MonoBehaviour 
{	
	private Weapon.WeaponType weapon;
	
	[SerializeField]
	private Text subHeaderText;
	
	[SerializeField]
	private GameObject S_CalGrid;
	
	[SerializeField]
	private GameObject L_CalGrid;

	[SerializeField]
	private GameObject HellFireGrid;

    #region properties

    public Weapon.WeaponType Weapon
	{
		set { weapon = value; }
	}
	
	#endregion

	public void InitializePanel()
	{
		Debug.Log("Weapon Tier: " + weapon);
		
		S_CalGrid.SetActive(false);
		L_CalGrid.SetActive(false);
		HellFireGrid.SetActive(false);
		
		switch (weapon) {
			// global:: is needed because inside this class Weapon names the property, not the
			// type. Any other weapon type leaves every grid hidden and the subheader unchanged.
			case global::Weapon.WeaponType.S_CAL_GUN:
				S_CalGrid.SetActive(true);
				subHeaderText.text = "SMALL CALIBER GUN";
				break;
			case global::Weapon.WeaponType.L_CAL_GUN:
				L_CalGrid.SetActive(true);
				subHeaderText.text = "LARGE CALIBER GUN";
				break;
			case global::Weapon.WeaponType.HELL_FIRE_MISSILE:
				HellFireGrid.SetActive(true);
				subHeaderText.text = "HELL FIRE";
				break;
		}
	}
}

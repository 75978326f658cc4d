/*
 * Shows and buys the levels of one weapon stat, which is identified by this GameObject's name. The
 * level runs from 0 to 4 and is shown as level + 1 active stars. Buying charges
 * UpgradeData.TierData's price for the next level and saves the level under weapon + name +
 * "Level", the key WeaponTierGrid loads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class WeaponTierButton : MonoBehaviour 
{
	private const int MaxLevel = 5;
	
	private Weapon.WeaponType weapon;
	
	[SerializeField]
	private List<GameObject> stars;
	
	public Text cost;
	
	// This represents the current level of the button not the position of it in the grid (0-4)
	private int currentLevel = 0;
	
	public void InitializeButton(Weapon.WeaponType weaponType, int level)
	{
		weapon = weaponType;
		currentLevel = level;
		
		for (int i = 0; i < stars.Count; i++) 
		{
			// Star i is lit when i <= level, so level 2 lights three stars.
			if(i <= currentLevel)
			{
				stars[i].SetActive(true);
			}
			else
			{
				stars[i].SetActive(false);
			}
		}
		
		UpdateText();
	}
	
	public void OnBuy()
	{
		// If this is the last level dont do anything
		if((currentLevel + 1) >= MaxLevel)
		{
			ButtonAudio.Instance.PlayDenied();
			return;
		}
		
		int currentMoney = ZombieSaveManager.Instance.Currency;
		
		// Entry [currentLevel + 1] holds the next level's data, so at level 2 this charges the
		// price of level 3.
		StatData statData = UpgradeData.TierData[weapon.ToString() + transform.name][currentLevel + 1];
		if(currentMoney == 0 ||
		   currentMoney < statData.price)
		{
			Debug.LogWarning("Not Enough Money For: " + weapon.ToString() + "-" + transform.name);
			
			ButtonAudio.Instance.PlayDenied();
			return;
		}
		
		ZombieSaveManager.Instance.UpdateCurrency(-statData.price);
		currentMoney -= statData.price;
		
		currentLevel++;
		// The new level is not committed here; MenuScreen commits the save when the tier panel or
		// the upgrade menu is exited.
		ZombieSaveManager.Instance.SetInt(weapon + transform.name + "Level", currentLevel);
		
		InitializeButton(weapon, currentLevel);

		if(GoogleAnalyticsV3.instance != null)
		{
			string eventName = string.Format("{0} - {1}, Level {2}", weapon, transform.name, currentLevel);

			GoogleAnalyticsV3.instance.LogEvent("Purchases", "Upgrade Purchased", eventName, 1);
		}

		ButtonAudio.Instance.PlayAccepted();
	}
	
	private void UpdateText()
	{
		if((currentLevel + 1) >= MaxLevel)
		{
			cost.text = string.Empty;
		}
		else
		{
			StatData statData = UpgradeData.TierData[weapon.ToString() + transform.name][currentLevel + 1];
			cost.text = statData.price.ToString("N0");
		}
	}
}

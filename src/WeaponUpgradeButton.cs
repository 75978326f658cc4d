/*
 * Works as an unlock button until the weapon is owned, and after that as the way into its tier
 * upgrades. Ownership is stored under the enum name plus "Unlocked", for example
 * "L_CAL_GUNUnlocked". OnBuy buys the weapon after a balance check, or opens MenuScreen's weapon
 * tier panel if it is already owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUpgradeButton : MonoBehaviour 
{
	public Weapon.WeaponType weaponType;
	
	[SerializeField]
	private Text lockedText;
	
	[SerializeField]
	private Text unlockCost;
	
	void Start()
	{
		UpdateText();
	}
	
	public void OnBuy()
	{
		bool isUnlocked = ZombieSaveManager.Instance.GetBool(weaponType.ToString() + "Unlocked", false);
		
		if(!isUnlocked)
		{
			int currentMoney = ZombieSaveManager.Instance.Currency;
			// A zero balance is refused even for a zero cost; otherwise the cost must not exceed
			// the balance.
			if(currentMoney == 0 || 
			   currentMoney < UpgradeData.UpgradeDataCost[weaponType.ToString()])
			{
				Debug.LogWarning("Not Enough Money For: " + weaponType.ToString());
				
				ButtonAudio.Instance.PlayDenied();
				return;
			}
			
			currentMoney -= UpgradeData.UpgradeDataCost[weaponType.ToString()];
			
			ZombieSaveManager.Instance.UpdateCurrency(-UpgradeData.UpgradeDataCost[weaponType.ToString()]);
			
			ZombieSaveManager.Instance.SetBool(weaponType.ToString() + "Unlocked", true);
			UpdateText();
			ZombieSaveManager.Instance.CommitSave();

			if(GoogleAnalyticsV3.instance != null)
			{
				string weaponName = string.Format("{0} - Unlocked", weaponType);
				GoogleAnalyticsV3.instance.LogEvent("Purchases", "Weapon Purchased", weaponName, 1);
			}
			ZombieSaveManager.Instance.CommitSave();

			ButtonAudio.Instance.PlayAccepted();
		}
		else
		{
			// If the weapon is already unlocked, display panel to allow user to upgrade weapon
			gameObject.GetComponentInParent<MenuScreen>().WeaponTierUpgradePanel(weaponType);
			ButtonAudio.Instance.PlayAccepted();
		}
	}
	
	void UpdateText()
	{
		// MenuScreen.Awake marks S_CAL_GUN as owned, so that button normally shows Upgrade with no
		// price.
		bool isUnlocked = ZombieSaveManager.Instance.GetBool(weaponType.ToString() + "Unlocked", false);
		if(!isUnlocked)
		{
			lockedText.text = "Unlock";
			unlockCost.text = UpgradeData.UpgradeDataCost[weaponType.ToString()].ToString("N0");
		}
		else
		{
			lockedText.text = "Upgrade";
			unlockCost.text = string.Empty;
		}
	}
}

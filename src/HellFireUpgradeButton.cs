/*
 * Sells a one-time Hellfire missile variant and stores ownership under "HellFire" + type +
 * "Unlocked", for example "HellFireCLUSTERBOMBUnlocked". COLDSEEKING can only be bought once
 * CLUSTERBOMB is owned, and until then UpdateText shows that prerequisite instead of a price.
 * OnBuy checks the prerequisite, then the balance, charges the cost, sets the flag, refreshes the
 * labels, commits the save, logs analytics and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class HellFireUpgradeButton : MonoBehaviour 
{
	[SerializeField]
	private HellFireMissile.HellFireType type;
	
	[SerializeField]
	private Text lockedText;
	
	public Text costText;

	void Awake()
	{
		UpdateText();
	}
	
	public void OnBuy()
	{
		bool isUnlocked = ZombieSaveManager.Instance.GetBool("HellFire" + type + "Unlocked", false);
		// Once the type is owned, OnBuy returns without any sound or change.
		if(!isUnlocked)
		{
			// The prerequisite is checked before the money, so a player without cluster bombs
			// hears the denied sound whatever their balance.
			if(type == HellFireMissile.HellFireType.COLDSEEKING)
			{
				// Check if its unlocked
				isUnlocked = ZombieSaveManager.Instance.GetBool("HellFire" + 
				                                                HellFireMissile.HellFireType.CLUSTERBOMB.ToString() + 
				                                                "Unlocked", 
				                                                false);
				if(!isUnlocked)
				{
					Debug.LogWarning("You need to buy the ClusterBomb first!");
					
					ButtonAudio.Instance.PlayDenied();
					return;
				}
			}
			
			int currentMoney = ZombieSaveManager.Instance.Currency;
			// The cost comes from UpgradeData.UpgradeDataCost keyed by the enum name, the same
			// entry UpdateText shows as the price. A zero balance is refused even if that cost is
			// 0.
			if(currentMoney == 0 || 
			   currentMoney < UpgradeData.UpgradeDataCost[type.ToString()])
			{
				Debug.LogWarning("Not Enough Money For: " + type.ToString());

				ButtonAudio.Instance.PlayDenied();
				return;
			}
			
			currentMoney -= UpgradeData.UpgradeDataCost[type.ToString()];
			
			ZombieSaveManager.Instance.UpdateCurrency(-UpgradeData.UpgradeDataCost[type.ToString()]);
			
			ZombieSaveManager.Instance.SetBool("HellFire" + type + "Unlocked", true);
			
			UpdateText();
			ZombieSaveManager.Instance.CommitSave();

			if(GoogleAnalyticsV3.instance != null)
			{
				string weaponName = string.Format("Hellfire Upgrade {0} - Unlocked", type);
				GoogleAnalyticsV3.instance.LogEvent("Purchases", "Weapon Purchased", weaponName, 1);
			}

			ButtonAudio.Instance.PlayAccepted();
		}
	}
	
	void UpdateText()
	{
		bool isUnlocked = ZombieSaveManager.Instance.GetBool("HellFire" + type + "Unlocked", false);
		if(!isUnlocked)
		{
			lockedText.text = "Locked";
			// This applies the same prerequisite rule as OnBuy, so the label and the purchase gate
			// agree.
			if(type == HellFireMissile.HellFireType.COLDSEEKING)
			{
				// Check if its unlocked
				isUnlocked = ZombieSaveManager.Instance.GetBool("HellFire" + 
				                                                HellFireMissile.HellFireType.CLUSTERBOMB.ToString() +
				                                                "Unlocked", false);
				
				if(!isUnlocked)
				{
					costText.text = "Available after clusterbombs are unlocked";
				}
				else
				{
					costText.text = UpgradeData.UpgradeDataCost[type.ToString()].ToString("N0");
				}
			}
			else
			{
				costText.text = UpgradeData.UpgradeDataCost[type.ToString()].ToString("N0");
			}
		}
		else
		{
			lockedText.text = "Unlocked";
			costText.text = string.Empty;
		}
	}
}
